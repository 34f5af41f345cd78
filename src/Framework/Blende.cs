using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The dim layer behind a popup window; a tap on it is passed on to the window's container.
/// </summary>
public class Blende : MonoBehaviour, IPointerDownHandler
{
    public event Action OnPointerDownOnBlende;

    public float darkAlpha = 0.6f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownOnBlende != null)
        {
            OnPointerDownOnBlende();
        }
    }

    public void MakeDark()
    {
        SetAlpha(darkAlpha);
    }

    public void MakeTransparent()
    {
        SetAlpha(0f);
    }

    private void SetAlpha(float alpha)
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
