/*
 * Sets a small button's icon sprite, taken from the graphics system, and its single click action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SmallButton : WindowElement
{
	public Image Image;
	public Button Button;

	public void Init(ButtonIcon icon, Action action)
	{
		Image.sprite = _.GetSystem<GraphicsSystem>().GetButtonSprite(icon);
        // Clearing first means calling Init again replaces the previous action rather than adding
        // a second one.
        Button.onClick.RemoveAllListeners();
        Button.onClick.AddListener(() => action());
	}
}
