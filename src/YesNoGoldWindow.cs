/*
 * A yes/no dialog that also sets a header text before the usual message setup.
 */
using System;
using UnityEngine.UI;

public class YesNoGoldWindow : YesNoWindow
{
	public Text header;

	public void Init(string headerText, string message, Action onYes, Action onNo = null)
	{
		header.text = headerText;
		Init(message, onYes, onNo);
	}
}
