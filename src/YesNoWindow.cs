/*
 * A confirmation dialog: each button closes the window through onBackClick, then runs its stored
 * callback; the no callback is optional.
 */
using System;

public class YesNoWindow : WindowComponent
{
	private Action OnYes;

	private Action OnNo;

	public void Init(string message, Action onYes, Action onNo = null)
	{
		GetText("textMessage").text = message;
		OnYes = onYes;
		OnNo = onNo;
	}

	public void OnYesClick()
	{
		onBackClick();
		OnYes();
	}

	public void OnNoClick()
	{
		onBackClick();
		if (OnNo != null)
		{
			OnNo();
		}
	}
}
