/*
 * Each frame shows the current fishery's part-of-day name and a localized countdown to the next
 * content arrival. Nothing is updated while the fishery id is 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowTimeToChangePartOfDay : MonoBehaviour {
    public Text partOfDay;
    public Text timeToChange;

	void Update () {
		int cfid = _.GetSystem<FisherySystem>().CurrentFisheryId;
		if (cfid == 0)
			return;

        FisheryDTO fishery = _.Model.FisheryModel.GetFishery(cfid);

        partOfDay.text = fishery.currentContent.name;
        // Arrival is compared with unscaled time and clamped at 0, so a passed arrival shows zero.
        float timeNextContentFishery = Mathf.Max(-Time.unscaledTime + fishery.closestContent.arrival, 0);
        string value = Util.timestampToString((int)timeNextContentFishery);
        timeToChange.text = _.GetSystem<LockitSystem>().GetLockit("fls.localization.next_in").Replace("{duration}", value);
	}
}
