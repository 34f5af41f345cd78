/// <summary>
/// Callback signature taking one float and returning nothing.
/// </summary>
public delegate void ChangeMethod(float v);
