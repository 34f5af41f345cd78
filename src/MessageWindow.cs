/*
 * Shows a message with an optional title and, when destroyed, runs the stored close callback and
 * can restart the game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageWindow : WindowComponent
{
	bool RestartOnClose;
	Action OnCloseAction;

	// Метод для заполнения информации в окре "сообщение"
	public void Init(string message, string title = null, bool restartOnClose = false, Action onCloseAction = null)
    {
		RestartOnClose = restartOnClose;
		OnCloseAction = onCloseAction;

		// A null title hides the title element, but its text is still assigned.
		GetElementByName("textTitle").SetActive(title != null);        
        GetText("textTitle").text = title;

        GetText("textMessage").text = message;
		GetElementByName<VerticalLayoutGroup> ("Content").childAlignment = TextAnchor.MiddleCenter;
    }

	void OnDestroy()
	{
        // The callback runs before any restart.
        if (OnCloseAction != null) OnCloseAction();
        if (RestartOnClose) _.GetSystem<LoginSystem>().RestartGame();
	}
}
