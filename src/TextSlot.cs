/*
 * Shows a text label and runs the action given to init when the row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSlot : WindowElement
{
	private System.Action OnClickAction;
	
	public void onClick()
	{
		// init must run first; otherwise the action is null and this call throws.
		OnClickAction();
	}

	internal void init(string text, System.Action onClickAction)
	{
		OnClickAction = onClickAction;

		GetElementByName<Text>("textName").text = text;
	}
}
