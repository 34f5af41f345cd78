/// <summary>
/// Requests the level and biggest-fish rankings from the server and opens the matching window when
/// each reply arrives. The level reply does not carry the day flag and level, so the values from
/// the last request are stored and passed to the window. The friends ranking opens at once, with no
/// server request.
/// </summary>
public class RankingsSystem : AGameSystem {

	bool lastAskedRankingWasTodays;
	int lastAskedRankingLevel;

	internal void openTodaysRanking(bool todays, int level){
        lastAskedRankingWasTodays = todays;
        lastAskedRankingLevel = level;
        Send(BRARIMEX.MessageType.GET_LEVEL_RANK, new object[] {level, todays}, true, null);
	}

	[SubscribeTo(typeof(LevelRankDTO))]
	public void listenToLevelRankDTO(BRARIMEX.MessageType mt, LevelRankDTO levelRankDTO, JS.Data json, object obj){
		WindowsManager.OpenWindow<TodaysRanking>().Init(levelRankDTO, lastAskedRankingWasTodays, lastAskedRankingLevel);
	}

	[SubscribeTo(typeof(FishRankDTO))]
	public void listenToGetFishRank(BRARIMEX.MessageType mt, FishRankDTO fishRankDTO, JS.Data json, object obj){
		WindowsManager.OpenWindow<BiggestFishRanking>().init(fishRankDTO.biggest);
	}

	internal void openFriendsRanking() {
		WindowsManager.OpenWindow<FriendsRanking>().init();
	}

	internal void openBiggestFishRanking() {
		Send(BRARIMEX.MessageType.GET_BIGGEST_FISH_RANK, new object[0], true, null);
	}
}
