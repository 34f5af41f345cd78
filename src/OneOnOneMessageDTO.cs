/*
 * Base message payload holding a topic, message text and type.
 */
using BRARIMEX;
using SimpleJSON;

public class OneOnOneMessageDTO
{
	public string topic;
	public string message;
	public string type;
}
