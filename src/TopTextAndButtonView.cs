/*
 * Configures a top panel once, from its constructor. It sets the background when a path is given,
 * hides every text and button slot, then shows and fills one slot per text function and one per
 * button, in order.
 */
using System;
using UnityEngine;
public class TopTextAndButtonView
{
	public TopTextAndButtonView(TopTextAndButtonConnector connector, string imageBgPath, Func<string>[] showEverySecond, Pair<ButtonIcon, Action>[] smallButtons)
	{
		if (!String.IsNullOrEmpty(imageBgPath))
		{
			@_.TextureManager.SetTexture(connector.ImageBg, imageBgPath);
		}
		foreach (InjectPrefab inj in connector.textInShadesInjectors) {
			inj.gameObject.SetActive(false);
		}
        if (showEverySecond != null)
        {
            // Function j goes to slot j, so the connector needs at least as many text slots as
            // there are functions.
            for (int i = 0, j = 0; j < showEverySecond.Length; i++, j++)
            {
                connector.textInShadesInjectors[i].gameObject.SetActive(true);
                connector.textInShadesInjectors[i].GetComponentFromInstance<TextInShade>().Init(showEverySecond[j]);
            }
		}
		foreach (InjectPrefab inj in connector.buttonsInjectors) {
			inj.gameObject.SetActive(false);
		}
		// smallButtons must be non-null and have no more entries than there are button slots.
		for (int i = 0; i < smallButtons.Length; i++)
		{
			Pair<ButtonIcon, Action> btn = smallButtons[i];
			connector.buttonsInjectors[i].gameObject.SetActive(true);
			connector.buttonsInjectors[i].GetComponentFromInstance<SmallButton>().Init(btn.first, btn.second);
		}
	}
}
