/*
 * Finds every AGameSystem subclass by reflection, reuses or creates one instance per type, and
 * indexes methods marked SubscribeTo or SubscribeToAll. DispatchMessage picks handlers by the
 * message's runtime type, or by the request's responseType when msg is null, and calls generic
 * handlers before type-specific ones with four arguments.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;
using UnityEngine;

public class MessageDispatcher {

	/// <summary>
	/// Maps a message type to its handler methods in discovery order.
	/// </summary>
	readonly Dictionary < Type, List < MethodInfo >> msg2Method;
	readonly List < MethodInfo > genericHandlers;

	readonly Dictionary < Type, AGameSystem > systemsInstances;

	public MessageDispatcher(GameObject systemsObject) {
		systemsInstances = new Dictionary < Type, AGameSystem > ();
		msg2Method = new Dictionary < Type, List < MethodInfo >> ();
		genericHandlers = new List < MethodInfo > ();
		IEnumerable < Type > classes = Reflections.GetSubclassesOf<AGameSystem>();

		foreach (Type clazz in classes) {
			CreateSystemInstance (systemsObject, clazz);

			foreach (MethodInfo method in Reflections.GetMethods(clazz)) {
				// Only attributes declared on the method itself count, because inheritance is not
				// searched.
				object[] attributes = method.GetCustomAttributes( /* inherit */ false);

				foreach (Attribute attr in attributes) {
					if (attr is SubscribeTo) {
						Type msg = ((SubscribeTo) attr).msg;
						if (!msg2Method.ContainsKey(msg)) {
							msg2Method.Add(msg, new List < MethodInfo > ());
						}
						msg2Method[msg].Add(method);
						// Moves on to the next attribute, so a method with several SubscribeTo
						// attributes is registered under each of their types.
						continue;
					}

					if (attr is SubscribeToAll) {
						genericHandlers.Add(method);
						continue;
					}
				}
			}
		}
	}

	public AGameSystem getSystem(Type type) {
		// Throws KeyNotFoundException for a type that was not found when the dispatcher was
		// constructed.
		return systemsInstances[type];
	}

	public T getSystem<T>() where T : AGameSystem {
		return(T) getSystem(typeof(T));
	}

	public void restartSystems() {
		foreach (AGameSystem system in systemsInstances.Values) {
			system.Restart();
		}
	}

	public void DispatchMessage(BRARIMEX.MessageType requestType, object msg, JS.Data json = null, object data = null) {
		Type msgType = msg == null ? requestType.responseType : msg.GetType();

		// Generic handlers run only when the type also has at least one SubscribeTo handler;
		// otherwise nothing is called.
		if (!msg2Method.ContainsKey(msgType)) {
			return;
		}
		IEnumerable < MethodInfo > methods = genericHandlers.Concat(msg2Method[msgType]);
		foreach (MethodInfo method in methods) {
			// The instance is looked up by the method's declaring type, which must be one of the
			// keys added in the constructor.
			AGameSystem system = systemsInstances[method.DeclaringType];
			// Handlers must accept (MessageType, object, JS.Data, object) in this order, or Invoke
			// throws.
			method.Invoke(system, new object[] {
				requestType,
				msg,
				json,
				data
			});
		}
	}

	void CreateSystemInstance(GameObject systemsObject, Type systemType) {
		// Reuses a scene object of that type if one exists; only a newly added component gets
		// Initialize.
		AGameSystem system = UnityEngine.Object.FindObjectOfType(systemType) as AGameSystem;
		if (system == null) {
			system = (AGameSystem) systemsObject.AddComponent(systemType);
			system.Initialize();
		}
		// Dictionary.Add throws if the same system type is registered twice.
		systemsInstances.Add(systemType, system);
	}
}
