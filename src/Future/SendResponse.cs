/// <summary>
/// The callback that ServerActions.Send calls with the deserialized response.
/// </summary>
public delegate void SendResponse<T>(T response);
