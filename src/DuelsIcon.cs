/*
 * Refreshes the duels button every frame from the profile's duel data and does nothing until a
 * profile exists. A locked duels feature disables the button and hides both backgrounds.
 * Otherwise, a ready reward shows the claim text and a positive duration shows a countdown, both
 * on the dark background. Failing both, the light background shows the points and the slider width
 * comes from GetPart.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleUIElements;
using ShopDTONamespace;

public class DuelsIcon : MonoBehaviour
{
	const string GET_IT = "fls.extras.claim";

	[SerializeField] Image mainImage;
	[SerializeField] GameObject darkBg;
	[SerializeField] GameObject lightBg;
	[SerializeField] Text darkText;
	[SerializeField] Text lightText;
	[SerializeField] RectTransform slider;
	[SerializeField] Button btn;

	void Update()
	{
		if (_.Model.Profile != null)
		{
			// A missing LockedFeatures table leaves the button enabled.
			if (_.Model.LockedFeatures != null && !_.Model.LockedFeatures.icons.icons_duels.isEnabled)
			{
				btn.interactable = false;
				darkBg.SetActive(false);
				lightBg.SetActive(false);
			}
			else
			{
				btn.interactable = true;
				ProfileDTO.DuelPointsDTO dp = _.Model.Profile.duels;
				if (dp.rewardReady)
				{
					darkBg.SetActive(true);
					lightBg.SetActive(false);
					darkText.text = OftenUsedLockits.GetLockit(GET_IT);
				}
				else if (dp.duration > 0)
				{
					darkBg.SetActive(true);
					lightBg.SetActive(false);
					darkText.text = Utils.GetTimeString(dp.duration);
				}
				else
				{
					darkBg.SetActive(false);
					lightBg.SetActive(true);
					lightText.text = dp.points.ToString();
					slider.anchorMax = new Vector2(dp.points.GetPart(), 1);
				}
			}
		}
	}
}
