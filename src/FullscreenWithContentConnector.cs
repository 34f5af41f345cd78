/*
 * Holds the slot wheel that FullscreenWithContentView fills with shop items.
 */
using UnityEngine.UI;

public class FullscreenWithContentConnector : WindowComponent
{
	public SlotsWheel SlotsWheel;
}
