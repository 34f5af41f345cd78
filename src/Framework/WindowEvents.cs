/// <summary>
/// Raised by the WindowsManager when a window opens or closes.
/// </summary>
public delegate void OnWindowOpen(WindowComponent window);

public delegate void OnWindowClose(WindowComponent window);
