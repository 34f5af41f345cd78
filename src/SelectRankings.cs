/*
 * Builds the rankings menu by adding five TextSlot rows to "content". Each row has a localized
 * title and a delegate that opens one ranking through its system (album, level, friends, biggest
 * fish and club). The delegates run only when a row is clicked, so the model data they read is
 * taken at click time.
 */
using System.Linq;

public class SelectRankings : WindowComponent
{
	internal void prepare()
	{
		var textCont = GetElementByName("content");

		var at = textCont.AddSubWindow<TextSlot>();
		at.init(GetLockit("str.fls.album.ranking_tab_name"), delegate {
			_.GetSystem<AlbumSystem>().OpenRanking(0);
		});

		var lvl = textCont.AddSubWindow<TextSlot>();
		// Max throws InvalidOperationException when no level bucket starts at or below the
		// player's level.
		lvl.init(GetLockit("str.fls.rankings.level_tab_name"), delegate {
			// The level ranking opens on the bucket of the player's level, given by its lowest level.
			_.GetSystem<RankingsSystem>().openTodaysRanking(true, _.Model.Buckets.level.Where(b => b.since <= _.Model.Profile.level).Max(b => b.since));
		});

		var fri = textCont.AddSubWindow<TextSlot>();
		fri.init(GetLockit("rankingFriendsTitle"), delegate {
			_.GetSystem<RankingsSystem>().openFriendsRanking();
		});
		var big = textCont.AddSubWindow<TextSlot>();
		big.init(GetLockit("rankingBiggestFishTitle"), delegate {
			_.GetSystem<RankingsSystem>().openBiggestFishRanking();
		});

		var club = textCont.AddSubWindow<TextSlot>();
		club.init(GetLockit("str.fls.club.ranking_tab_name"), delegate {
			_.GetSystem<ClubSystem>().openClubRanking();
		});
	}
}
