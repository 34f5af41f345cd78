/*
 * Holds the background image and the text and button slots that TopTextAndButtonView fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopTextAndButtonConnector : WindowElement
{
	public Image ImageBg;
	public InjectPrefab[] textInShadesInjectors;
	public InjectPrefab[] buttonsInjectors;
}
