using System;

/// <summary>
/// A part of a window that is loaded from its own view and added under a window.
/// </summary>
public class WindowElement : WindowBase
{
    public event Action OnClosed;

    /// <summary>
    /// Lists leave out the padding between elements of this kind.
    /// </summary>
    public bool DisablePaddingInLists;

    /// <summary>
    /// The window this element is part of.
    /// </summary>
    public WindowComponent Container
    {
        get { return GetComponentInParent<WindowComponent>(); }
    }

    /// <summary>
    /// Lets the element drop what it holds before it is reused or destroyed.
    /// </summary>
    public virtual void Release()
    {
    }

    protected virtual void OnDestroy()
    {
        if (OnClosed != null)
        {
            OnClosed();
        }
    }
}
