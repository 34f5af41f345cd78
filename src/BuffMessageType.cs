public class BuffMessageType : BRARIMEX.MessageType {

	/// <summary>
	/// Passes true for the base constructor's third argument.
	/// </summary>
	public BuffMessageType(System.Type type, string path = null) : base(type, path, true) {
	}

}
