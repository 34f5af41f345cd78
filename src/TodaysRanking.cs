/*
 * Shows one level ranking: its name, a label naming the other day, the rank fish and the filtered
 * players. It then fetches social profiles to fill in player names and photos. Each navigation
 * button closes this window and asks RankingsSystem for another ranking, either the other day or
 * the neighbouring bucket. The window opens again when the server reply arrives.
 */
using System.Linq;

using System.Collections.Generic;
using UnityEngine.UI;

public class TodaysRanking : WindowComponent
{
	int ActualBucketLevel;
	bool IsTodays;
	RewardDTO[] Rewards;
	int NextBucketLevel;
	int PreviousBucketLevel;

	public void onYesterdaysRankingClick()
	{
		WindowsManager.CloseWindow<TodaysRanking>();
        // Flips the day flag but keeps the current bucket level.
        GetSystem<RankingsSystem>().openTodaysRanking(!IsTodays, ActualBucketLevel);
	}

	public void onLeftBucketClick()
	{
		WindowsManager.CloseWindow<TodaysRanking>();
        GetSystem<RankingsSystem>().openTodaysRanking(IsTodays, PreviousBucketLevel);
	}

	public void onRightBucketClick()
	{
		WindowsManager.CloseWindow<TodaysRanking>();
        GetSystem<RankingsSystem>().openTodaysRanking(IsTodays, NextBucketLevel);
	}

	internal void Init(LevelRankDTO levelRankDTO, bool isTodays, int actualBucketLevel)
	{
		Rewards = levelRankDTO.rewards;
		IsTodays = isTodays;
		ActualBucketLevel = actualBucketLevel;

		GetElementByName<UnityEngine.UI.Text>("textPages").text = levelRankDTO.name;
		// The label names the day the button switches to: "yesterdays" while showing today's
		// ranking.
		GetElementByName<UnityEngine.UI.Text>("todaysRankingText").text = GetLockit(isTodays ? "fls.ranking.yesterdays": "fls.ranking.todays");
		GetElementByName<InjectPrefab>("panelFishInfoSlot").GetComponentFromInstance<FishInfoSlot>().InitForQuest(levelRankDTO.rankFish.id, true);

		// The filtered array is written back so the slot callback and the profile loop read the
		// same entries.
		levelRankDTO.players = levelRankDTO.players.FilterDevPlayers();

		GetElementByName<SlotsWheel>("participantsContent").
			PopulateScroll<RankingBestFishSlot>(
			(index, slot) => {((RankingBestFishSlot)slot).FillWithData(levelRankDTO.players[index]);},
			                 levelRankDTO.players.Length
			);

		List<string> ids = new List<string>(levelRankDTO.players.Select((person) => {return person.portalId;}));
		GetSystem<LoginSystem>().GetProfiles(ids).then( 
		                                       this,
		                                       (socialProfiles) => {
												// this != null catches a component Unity has already
												// destroyed when the profile reply arrives.
												if(this != null && gameObject != null && gameObject.activeSelf){

													foreach (var avatar in levelRankDTO.players) {
														var match = socialProfiles.FirstOrDefault((t) => t.getId() == avatar.portalId);
														if(match != null)
														{
															avatar.social.name = match.getName(); 
															avatar.social.avatar = match.getPhotoURL(); 
															avatar.social.portalId = match.portalId; 
															// The level arrives as a string; int.Parse throws if
															// it is not a plain integer.
															avatar.social.level = int.Parse(avatar.level);
														}
													}

													GetElementByName<SlotsWheel>("participantsContent").UpdateSlots();
												}
		                                     });
		// Both levels are worked out now from the bucket list around the current level, so the
		// arrow buttons can request them later.
		NextBucketLevel = levelRankDTO.buckets.NextBucket(actualBucketLevel).bucketMinLevel ;
		PreviousBucketLevel = levelRankDTO.buckets.PreviousBucket(actualBucketLevel).bucketMinLevel;
		// The trophy button shows the prizes from the rewards saved in Rewards.
		GetElementByName<InjectPrefab>("btnTrophy").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Badge,() => WindowsManager.OpenWindow<Prizes>().Init(Rewards));
	}
}
