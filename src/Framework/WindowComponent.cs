using System;
using UnityEngine;

/// <summary>
/// A window: opened by the WindowsManager inside its own WindowContainer.
/// </summary>
public class WindowComponent : WindowBase
{
    public WindowContainer Container;

    /// <summary>
    /// An animator controller that replaces the container's own when this window opens.
    /// </summary>
    public RuntimeAnimatorController overritenAnimator;

    public bool allowResizeOnTollScreen;

    [SerializeField]
    bool fullscreen = true;

    [SerializeField]
    bool uniqueWindow = true;

    [SerializeField]
    bool blockingOneOnOne;

    /// <summary>
    /// Called by the WindowsManager when the window starts closing.
    /// </summary>
    public Action onClose;

    /// <summary>
    /// Called once, after the window has left the stack.
    /// </summary>
    public Action OnClosed;

    public bool IsVisible
    {
        get { return gameObject.activeInHierarchy; }
        set { if (Container != null) Container.SetVisible(value); }
    }

    public virtual bool IsFullscreen()
    {
        return fullscreen;
    }

    public virtual bool isUniqueWindow()
    {
        return uniqueWindow;
    }

    public virtual bool isBlockingOneOnOne()
    {
        return blockingOneOnOne;
    }

    internal virtual bool CanBeManuallyClosed()
    {
        return true;
    }

    internal virtual bool OpensImmediately()
    {
        return false;
    }

    public virtual void OnFocus()
    {
    }

    public virtual void OnFocusLost()
    {
    }

    public virtual void onBackClick()
    {
        onCloseClick();
    }

    public void Close(bool immediate = false)
    {
        _.WindowsManager.CloseWindow(this, immediate);
    }

    public virtual void onCloseClick()
    {
        _.WindowsManager.CloseWindow(this);
    }
}
