/*
 * Method attributes that MessageDispatcher reads to register handlers for one message type or for
 * all dispatched messages.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
public class SubscribeToAll : Attribute {
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
public class SubscribeTo : Attribute {
	public Type msg;
	public SubscribeTo(Type msg) {
		this.msg = msg;
	}
}
