/*
 * Profile page that lists trophy slots. Each public entry stores a TrophiesDTO and routes to the
 * private fillWithData, which records the candidate fish and button visibility, builds slots
 * through addSlots, and hides the add-slots button when needed. While enabled it listens to
 * onBuyTrophies, so a purchase adds empty slots through onBuySlots. showAddSlotMsg opens the
 * purchase dialog for the next tier.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trophies : ProfileCategoriesPage
{

	private CaughtFishDTO fishToSaveAsTrophy;
	private TrophiesDTO trophies;
	private bool buttonVisible;

	public override void FillWithData(string portalId, PlayerStatsDTO stats, bool buttonVisibility = false, CaughtFishDTO fish = null)
	{
		trophies = stats.trophies;
		// Only this entry passes playerIdPassed as true, so the add-slots button is hidden when
		// the profile belongs to another portalId.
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
		// With a null fish only the trophies are stored, and no slots are built.
		if (fish == null)
		{
			return;
		}
		// The net-fishing outcome is turned into a CaughtFishDTO that carries only fishId and
		// fishWeight.
		var caughtFish = new CaughtFishDTO();
		caughtFish.fishId = fish.fishId;
		caughtFish.fishWeight = fish.fishWeight;
		fillWithData(false, buttonVisibility, caughtFish);
	}

	private void fillWithData(bool playerIdPassed, bool buttonVisibility = false, CaughtFishDTO fish = null, string playerId = "")
	{
		fishToSaveAsTrophy = fish;
		buttonVisible = buttonVisibility;
		// Without trophies data, 10 empty slots are shown.
		addSlots(trophies == null ? 10 : trophies.limit);

		// The button is moved after the slots so it stays at the end of the list.
		GetElementByName("btnAddSlots").transform.SetAsLastSibling();
		// Hides the add-slots button without trophies data, when no further tier exists or when
		// the profile belongs to another player.
		if (trophies == null || trophies.next == null || (playerIdPassed && _.GetSystem<LoginSystem>().portalId != playerId)) GetElementByName("btnAddSlots").SetActive(false);
	}

	protected virtual void OnEnable()
	{
		// This subscription is paired with the removal in OnDisable, so a disabled page gets no
		// purchase callbacks.
		_.GetSystem<TrophiesSystem>().onBuyTrophies += onBuySlots;
	}

	protected virtual void OnDisable()
	{
		_.GetSystem<TrophiesSystem>().onBuyTrophies -= onBuySlots;
	}

	public void showAddSlotMsg()
	{
		if (trophies == null || trophies.next == null) return;
		AddTrophiesSlotsMsg buy = _.WindowsManager.OpenWindow<AddTrophiesSlotsMsg>();
		buy.init(trophies.next);
	}

	public void onBuySlots(TrophiesDTO trophiesArg)
	{
		// The amount is computed from the old data before it is replaced, and it needs
		// trophies.next to be set. For example, limit 10 with next.limit 15 gives 5 slots.
		int amount = trophies.next.limit - trophies.limit;
		trophies = trophiesArg;
		addSlots(amount, true);
	}

	/// <summary>
	/// extraSlots adds empty slots. Otherwise slot i shows trophies.trophies[i], empty past its end.
	/// </summary>
	private void addSlots(int amount, bool extraSlots = false)
	{
		// In the normal case, limit 5 with 3 trophies builds the models t0, t1, t2, null, null. In
		// extraSlots mode every model is null.
		List<TrophyDTO> trophiesModels = new List<TrophyDTO>();
		for (int i = 0; i < amount; i++)
		{
			if (!extraSlots)
			{
				trophiesModels.Add(trophies != null && i < trophies.trophies.Length ? trophies.trophies[i] : null);
			} else
			{
				trophiesModels.Add(null);
			}
		}

		ScrollBehaviour slotsWheel = GetComponent<ScrollBehaviour>();
		// Each slot receives the same args: the button visibility, then the candidate fish.
		slotsWheel.PopulateScroll<TrophySlot, TrophyDTO>(trophiesModels, new object[] { buttonVisible, fishToSaveAsTrophy });

		GetElementByName("btnAddSlots").transform.SetAsLastSibling();
		if (trophies != null) if (trophies.next == null) GetElementByName("btnAddSlots").SetActive(false);
	}
}
