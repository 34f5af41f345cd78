/*
 * Rewrites a text label every second from a supplied string function, and unsubscribes from the
 * timer when the element closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextInShade : WindowElement
{
	public Text Text;

	private Func<string> ShowEverySecond;

	public void Init(Func<string> showEverySecond)
	{
		ShowEverySecond = showEverySecond;
		_.Timer.onEachSecond += Timer_onEachSecond;

		OnClosed += () => _.Timer.onEachSecond -= Timer_onEachSecond;

		// Runs once right away so the text is filled before the first tick.
		Timer_onEachSecond();
	}

	void Timer_onEachSecond()
	{
		Text.text = ShowEverySecond();
	}
}
