/*
 * Shows the club ranking: a countdown to the ranking's end, the player's own club slot when there
 * is one, and a scroll list of ranked clubs each paired with the reward entry at the same
 * position.
 */
using UnityEngine.UI;

public class ClubRanking : WindowComponent
{
	internal void init(ClubRankingDTO clubRankingDTO)
	{
		// Each time the timer reports a readable time, the text is rebuilt as the localized "to
		// end" prefix followed by that time.
		this.GetElementByName<TimerComponent>("textTimer").initAndStart(clubRankingDTO.timeLeft, delegate(string humanReadableTime) {
			this.GetElementByName<Text>("textTimer").text = GetLockit("fls.toEnd") + " " + humanReadableTime;
		}, true);
		
		this.GetElementByName<Text>("yourClubText").text = GetLockit("mobile.club.yourClub");

		// With no own club in the ranking, the slot container is left empty; when present, it is
		// filled with null rewards.
		if (clubRankingDTO.mineClub != null) {
			GetElementByName("yourClubSlot").AddSubWindow<RankingBestFishSlot>().FillWithData(clubRankingDTO.mineClub, (RewardDTO[])null);
		}

		// rewards is indexed with the club index; clubs past the last reward get none.
		GetComponent<SlotsWheel>().PopulateScroll<RankingBestFishSlot>((index, slot) => {
					((RankingBestFishSlot)slot).FillWithData(clubRankingDTO.clubs[index], index < clubRankingDTO.rewards.Length ? clubRankingDTO.rewards[index].rewards : null);
				}, clubRankingDTO.clubs.Length);
	}
}
