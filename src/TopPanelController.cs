/*
 * Controls which top-bar elements are visible for the current screen mode and fills the four-cell
 * special info grid. SetVisible sets every element in one call. For the gems panel and the
 * rewarded icon, though, it only allows them: gems also need the profile's gemsAvailable, and the
 * icon is shown by MainScreenWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelController : MonoBehaviour {
	[SerializeField] GameObject expPanel;
	[SerializeField] GameObject silverPanel;
	[SerializeField] GameObject goldPanel;
	[SerializeField] GameObject gemsPanel;
	[SerializeField] GameObject specialInfo;
	[SerializeField] GameObject dayNightIcon;
	[SerializeField] GameObject rewardedAddIcon;
	[SerializeField] GameObject settingsIcon;
	[SerializeField] GameObject surrenderIcon;
	[SerializeField] GameObject infoIcon;

    [SerializeField] GameObject duelTopPanel;


	[SerializeField] Text bjGridTL;
	[SerializeField] Text bjGridBL;
	[SerializeField] Text bjGridTR;
    [SerializeField] Text bjGridBR;

    bool areGemsPossible;
    /// <summary>
    /// Read by MainScreenWindow before it shows the rewarded icon.
    /// </summary>
    public bool isRewardedAddPossible = true;

    public DuelTopPanel GetDuelTopPanel() {
        return duelTopPanel.GetComponent<DuelTopPanel>();
    }

    public void SetVisible(bool _expPanel, bool _specialInfo, bool _dayNightIcon, bool _rewardedAdd, bool _settingsIcon, bool _surrenderIcon, bool _infoIcon, bool _silverPanel = true, bool _goldPanel = true, bool _gemsPanel = true, bool _duelTopPanel = false) {
		expPanel.SetActive(_expPanel);
		specialInfo.SetActive(_specialInfo);
		dayNightIcon.SetActive(_dayNightIcon);
        isRewardedAddPossible = _rewardedAdd;
        // Turning the flag on does not show the icon; MainScreenWindow decides that from ad
        // availability.
        if (!_rewardedAdd) {
            rewardedAddIcon.SetActive(false);
        }
        settingsIcon.SetActive(_settingsIcon);
		surrenderIcon.SetActive(_surrenderIcon);
		infoIcon.SetActive(_infoIcon);
		silverPanel.SetActive(_silverPanel);
		goldPanel.SetActive(_goldPanel);
        duelTopPanel.SetActive(_duelTopPanel);
        // gems panel also depends on the profile
        // so we should not automatically make it visible
        areGemsPossible = _gemsPanel;
        UpdateGems();
    }

    /// <summary>
    /// A null argument leaves that cell's text unchanged, so callers can update cells selectively.
    /// </summary>
    public void SetSpecialInfo(string textTL, string textBL, string textTR, string textBR) {
		if (textTL != null)
			bjGridTL.text = textTL;
		if (textBL != null)
			bjGridBL.text = textBL;
		if (textTR != null)
			bjGridTR.text = textTR;
		if (textBR != null)
			bjGridBR.text = textBR;
	}

    /// <summary>
    /// Gems show only when the mode allows them and a loaded profile has gems available. A missing
    /// model or profile hides the panel.
    /// </summary>
    public void UpdateGems() {
        if (gemsPanel != null) {
            gemsPanel.SetActive(areGemsPossible && _.Model != null && _.Model.Profile != null && _.Model.Profile.gemsAvailable);
        }
    }
}
