/*
 * Top panel for the blackjack rank window: it sets the shade text and loads the background only
 * when a URL is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopTextAndButtonForBlackJackEventRank : TopTextAndButtonConnector
{
	public Image imageBg;

	public Text textOnShade;

	public void Init(string msg, string bgURL)
	{
		this.textOnShade.text = msg;
		if (!string.IsNullOrEmpty(bgURL))
		{
			_.TextureManager.SetTexture(this.imageBg, bgURL);
		}
	}
}
