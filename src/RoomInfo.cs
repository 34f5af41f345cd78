/*
 * Window that shows a title and a content string, both set by Init.
 */
using UnityEngine.UI;

public class RoomInfo : WindowComponent
{
    public Text Title;
    public Text Content;

    public void Init(string title, string content)
    {
        Title.text = title;
        Content.text = content;
    }
}
