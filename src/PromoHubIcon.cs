/*
 * Sets a localized label once on wake, then each frame writes the duration of the most important
 * offer into the timer text. The timer keeps its last text when there is no offer.
 */
using UnityEngine;
using Spin;
using UnityEngine.UI;

public class PromoHubIcon : MonoBehaviour {

	[SerializeField] Text timerText;
	[SerializeField] Text infoText;

	string txtDay;
	string txtDays;

	void Awake () {
		infoText.text = OftenUsedLockits.GetLockit("mobile.promoHub.icon");
	}

	void Update () {
		if (_.GetSystem<OffersSystem>().GetMostImportant() != null) {
			int secs = _.GetSystem<OffersSystem>().GetMostImportant().duration;
			timerText.text = Util.timestampToString(secs);
		}
	}

}
