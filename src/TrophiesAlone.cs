/*
 * Standalone window version of the trophy slot list, with the same flow as the Trophies page.
 * Unlike that page, it reads trophies and trophies.next without null checks, so trophy data must
 * be present before filling, buying or opening the purchase dialog. OnAddedTrophy hides the
 * set-fish button on every slot once one fish has been saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrophiesAlone : WindowComponent
{

	private CaughtFishDTO fishToSaveAsTrophy;
	private TrophiesDTO trophies;
	private bool buttonVisible;

	public void OnAddedTrophy()
	{
		// Only direct children of swipePanel are visited. Children without a TrophySlot, such as
		// the add-slots button, are skipped.
		foreach (Transform child in GetElementByName("swipePanel").transform)
		{
			if (child.gameObject.GetComponent<TrophySlot>() != null)
			{
				child.gameObject.GetComponent<TrophySlot>().hideButton();
			}
		}
	}

	public void FillWithData(string portalId, PlayerStatsDTO stats, bool buttonVisibility = false, CaughtFishDTO fish = null)
	{
		trophies = stats.trophies;
		// Only this entry sets playerIdPassed, which enables the check against the logged-in
		// portalId.
		fillWithData(true, buttonVisibility, fish, portalId);
	}

	public void fillWithData(TrophiesDTO trophiesArg, bool buttonVisibility = false, CaughtFishDTO fish = null)
	{
		trophies = trophiesArg;
		fillWithData(false, buttonVisibility, fish);
	}
	
	public void fillWithData(TrophiesDTO trophiesArg, bool buttonVisibility = false, NetFishingOutcomeDTO fish = null)
	{
		trophies = trophiesArg;
		// With a null fish the trophies are stored, but the slots are not rebuilt.
		if (fish == null)
		{
			return;
		}
		var caughtFish = new CaughtFishDTO();
		caughtFish.fishId = fish.fishId;
		caughtFish.fishWeight = fish.fishWeight;
		fillWithData(false, buttonVisibility, caughtFish);
	}
	
	private void fillWithData(bool playerIdPassed, bool buttonVisibility = false, CaughtFishDTO fish = null, string playerId = "")
	{
		fishToSaveAsTrophy = fish;
		buttonVisible = buttonVisibility;
		// The slot count equals trophies.limit, with no fallback count.
		addSlots(trophies.limit);
		
		GetElementByName("btnAddSlots").transform.SetAsLastSibling();
		// The add-slots button is hidden when no further tier exists or the profile belongs to
		// another player.
		if (trophies.next == null || (playerIdPassed && _.GetSystem<LoginSystem>().portalId != playerId)) GetElementByName("btnAddSlots").SetActive(false);
	}

	protected virtual void OnEnable()
	{
		_.GetSystem<TrophiesSystem>().onBuyTrophies += onBuySlots;
	}

	protected virtual void OnDisable()
	{
		_.GetSystem<TrophiesSystem>().onBuyTrophies -= onBuySlots;
	}
	
	public void showAddSlotMsg()
	{
		AddTrophiesSlotsMsg buy =  _.WindowsManager.OpenWindow<AddTrophiesSlotsMsg>();
		// Both trophies and trophies.next must be set here, because the dialog reads the cost
		// values from next.
		buy.init(trophies.next);
	}
	
	public void onBuySlots(TrophiesDTO trophiesArg)
	{
		// Uses the old limits before replacement: limit 10 and next.limit 15 give 5 empty slots.
		int amount = trophies.next.limit - trophies.limit;
		trophies = trophiesArg;
		addSlots(amount, true);
	}
	
	private void addSlots(int amount, bool extraSlots = false)
	{
		List<TrophyDTO> trophiesModels = new List<TrophyDTO>();
		for (int i = 0; i < amount; i++)
		{
			if (!extraSlots)
			{
				// Slot i shows trophies.trophies[i] while that index exists, and is empty beyond
				// it.
				trophiesModels.Add(i < trophies.trophies.Length ? trophies.trophies[i] : null);
			} else
			{
				trophiesModels.Add(null);
			}
		}

		ScrollBehaviour slotsWheel = GetComponent<ScrollBehaviour>();
		slotsWheel.PopulateScroll<TrophySlot, TrophyDTO>(trophiesModels, new object[] { buttonVisible, fishToSaveAsTrophy });
		
		GetElementByName("btnAddSlots").transform.SetAsLastSibling();
		if (trophies.next == null) GetElementByName("btnAddSlots").SetActive(false);
	}

}
