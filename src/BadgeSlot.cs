/*
 * Scroll slot showing a badge's image and description, with [ACHIEVEMENT_NAME] replaced from the
 * badge's params when params is not null.
 */
using System;
using UnityEngine.UI;

public class BadgeSlot : WindowElement, IScroll<BadgeDTO>
{
    public void Init(BadgeDTO badge, object[] args = null, Action callback = null)
    {
        badge.ImageLoader.SetImage(GetElementByName("panelBadge"));

        string description = badge.@params != null ? badge.description.Replace("[ACHIEVEMENT_NAME]", badge.@params.ACHIEVEMENT_NAME) : badge.description;
        GetElementByName<Text>("textDesc").text = description;
    }
}
