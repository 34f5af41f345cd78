/*
 * Drives one window's open and close through the Animator on this object. Open picks an opening
 * trigger from the window's settings, then either places a dimming overlay behind a non-fullscreen
 * window or shrinks a fullscreen one on tall screens. Close fades that overlay and fires the close
 * trigger, or destroys the container at once when immediate. FinishOpening raises
 * onOpeningAnimationFinish, and FinishedClosing destroys the container.
 */
using UnityEngine;

using System;

/// <summary>
/// Container fuer ein Window
/// Bereitstellung von Animationen
/// und Blende (im popup modus)
/// </summary>
[DisallowMultipleComponent]
public class WindowContainer : WindowBase
{
    public static readonly string TRIGGER_OPEN_WINDOW = "OpenWindow";
    public static readonly string TRIGGER_OPEN_IMMEDIATELY = "OpenImmediately";
    public static readonly string TRIGGER_OPEN_POPUP = "OpenPopup";
    public static readonly string TRIGGER_CLOSE = "Close";

    public event Action onOpeningAnimationFinish;

    public const float tallScreenOffset = 50;
    
    internal void Open(WindowComponent wc, bool immediate = false)
    {
        var animator = GetComponent<Animator>();

        // The controller is swapped before any trigger is set, so the trigger goes to the window's
        // own controller.
        if (wc.overritenAnimator != null)
        {
            animator.runtimeAnimatorController = wc.overritenAnimator;
        }

        // Immediate opening wins over both the fullscreen and the popup animation.
        if (immediate || wc.OpensImmediately())
        {
            animator.SetTrigger(TRIGGER_OPEN_IMMEDIATELY);
        }
        else if (wc.IsFullscreen())
        {
            animator.SetTrigger(TRIGGER_OPEN_WINDOW);
        }
        else
        {
            animator.SetTrigger(TRIGGER_OPEN_POPUP);
        }

        if (!wc.IsFullscreen())
        {
            var blende = GameObject.Instantiate(WindowsManager.Blende);
            var rt = blende.GetComponent<RectTransform>();
            rt.SetParent(this.transform);
            rt.anchoredPosition = new Vector2(0.5f, 0.5f);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = rt.offsetMax = Vector2.zero;
            var blendeScript = blende.GetComponent<Blende>();
            // A press on the overlay closes the window only if the window allows manual closing.
            blendeScript.OnPointerDownOnBlende += () =>
            {
                if (wc.CanBeManuallyClosed())
                {
                    wc.onBackClick();
                }
            };
            blendeScript.MakeDark();
            // Moving the overlay to first sibling draws it behind the window content.
            blendeScript.transform.SetAsFirstSibling();
        }
        else if (WindowsManager.IsTallScreen && wc.allowResizeOnTollScreen)
        {
            var rt = transform as RectTransform;
            // With the offset of 50, the height drops by 50 and the position moves down by 25.
            rt.SetHeight(rt.GetHeight() - tallScreenOffset);
            rt.anchoredPosition += Vector2.down * tallScreenOffset * 0.5f;
        }
    }

    internal void Close(bool immediate = false)
    {
        // Passing true also finds a window component on an inactive object.
        var child = GetComponentInChildren<WindowComponent>(true);

        if (immediate)
        {
            FinishedClosing();
        }
        else
        {
            if (!child.IsFullscreen())
            {
                var blende = GetComponentInChildren<Blende>();
                if (blende != null)
                {
                    blende.MakeTransparent();
                }
            }

            var animator = GetComponent<Animator>();
            animator.SetTrigger(TRIGGER_CLOSE);
        }
    }

    internal void FinishedClosing()
    {
        Destroy(gameObject);
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void BroadcastWithParams(string name, System.Object parameters)
    {
        // DontRequireReceiver means no error is raised when nothing handles the message.
        transform.GetChild(0).BroadcastMessage(name, parameters, SendMessageOptions.DontRequireReceiver);
    }

    public void Broadcast(string name)
    {
        transform.GetChild(0).BroadcastMessage(name, SendMessageOptions.DontRequireReceiver);
    }

    public void FinishOpening()
    {
        if (onOpeningAnimationFinish != null)
            onOpeningAnimationFinish();
    }
}
