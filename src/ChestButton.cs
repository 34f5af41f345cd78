/*
 * Updates the chest button every frame from ChestSystem's chest. The button is hidden when there
 * is no chest or it is unavailable; otherwise it shows a countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestButton : WindowComponent
{
	[SerializeField]
	private Text timerText;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private GameObject glow;
	[SerializeField]
	private GameObject shine;

	private void LateUpdate ()
	{
		var chest = _.GetSystem<ChestSystem>().chest;
		if (chest != null && chest.available)
		{
			icon.SetActive(true);

			var ttc = chest.available_in;
			// At zero or below, the countdown becomes a claim label and the glow and shine turn
			// on.
			timerText.text = (ttc > 0) ? Utils.GetTimeString(ttc) : GetLockit("fls.extras.claim");

			if (ttc <= 0)
			{
				glow.SetActive(true);
				shine.SetActive(true);
			}
			else
			{
				glow.SetActive(false);
				shine.SetActive(false);
			}
		}
		else
		{
			icon.SetActive(false);
			glow.SetActive(false);
			shine.SetActive(false);
		}
	}
}
