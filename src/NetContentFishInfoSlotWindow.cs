/*
 * One row of the net catch list: Init shows the fish slot, weight, silver and experience, and
 * keeps the outcome for a later trophy request.
 */
using g = _;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class NetContentFishInfoSlotWindow : WindowElement 
{
    NetFishingOutcomeDTO fish;

	public void Init (NetFishingOutcomeDTO outcome) 
	{
		FishInfoSlot fishInfoSlot = GetElementByName("panelFishInfoSlot").AddSubWindow<FishInfoSlot> ();
		fishInfoSlot.InitForQuest (outcome.fishId, true, string.Empty);
		GetText ("textFishWeight").text = WeightUtil.GetWeightString (outcome.fishWeight);
		GetText ("textSilver").text = outcome.gainedSilver.Shorten();
		GetText ("textExp").text = outcome.gainedExp.ToString ();
        fish = outcome;
	}

    protected virtual void OnDisable()
    {
        g.GetSystem<TrophiesSystem>().onAddTrophy -= hideButton;
    }

    public void onMakeTrophy()
    {
        // Subscribing before the request lets the trophy system's add event hide the button;
        // OnDisable drops the subscription.
        g.GetSystem<TrophiesSystem>().onAddTrophy += hideButton;
        g.GetSystem<TrophiesSystem>().getMyTrophies(fish);
    }

    public void hideButton()
    {
        GetElementByName("btnMakeTrophy").SetActive(false);
    }
}
