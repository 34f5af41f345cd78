/*
 * Exposes a window element's serialized title label as a read-write string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleSeparator : WindowElement
{
    [SerializeField] private Text text;

    public string Text
    {
        set => text.text = value;
        get => text.text;
    }
}
