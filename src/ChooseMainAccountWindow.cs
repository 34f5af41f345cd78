/// <summary>
/// Shows a window the player cannot close by hand, in which they choose between a Facebook account
/// and a guest account described under the response's "data". FillWithData extracts a summary of
/// each account and builds one slot controller per side. Each controller gets that side's summary,
/// the other side's sid and whether this side ranks better. IsBetterThan needs Gems, Gold and Level
/// all at least equal, so two equal accounts both rank better. Silver and best fish are not
/// compared.
/// </summary>
public class ChooseMainAccountWindow : WindowComponent
{
	public class PlayersAchievement
	{
		public readonly int Gems;
		public readonly int Gold;
		public readonly int Level;
		public readonly long Silver;
		public readonly string BestFishImagePath;
		public readonly int BestFishWeight;
		public readonly string Sid;

		public PlayersAchievement(int gems, int gold, long silver, int level, int bestfishweight, string bestFishImage, string sid)
		{
			Gems = gems;
			Gold = gold;
			Silver = silver;
			Level = level;
			BestFishWeight = bestfishweight;
			BestFishImagePath = bestFishImage;
			Sid = sid;
		}

		internal static PlayersAchievement Extract(JS.Data data)
		{
			var accData = data["accountInfo"];
			var gems = accData["gems"].AsInt32();
			var gold = accData["gold"].AsInt32();
			// Silver arrives as a string and is parsed with long.Parse, which throws on text that
			// is not a whole number.
			var silver = long.Parse(accData["silver"].AsString());
			var level = accData["level"].AsInt32();
			var bestfishWeight = accData["bestfsh_weight"].AsInt32();
			// A JSON null in "bestfsh_fish" becomes a null image path instead of failing in
			// AsString.
			var bestfishName = accData["bestfsh_fish"].IsNullValue ? null : accData["bestfsh_fish"].AsString();
			var sid = data["sid"].AsString();
			return new PlayersAchievement(gems, gold, silver, level, bestfishWeight, bestfishName, sid);
		}

		internal bool IsBetterThan(PlayersAchievement other)
		{
			return Gems >= other.Gems && Gold >= other.Gold && Level >= other.Level;
		}
	}

	public void FillWithData(JS.Data data)
	{
		var fb = PlayersAchievement.Extract(data["data"]["fbAccount"]);
		var guest = PlayersAchievement.Extract(data["data"]["guestAccount"]);

		new ChooseMainAccountSlotController(
			GetElementByName<InjectPrefab>("fbSlot").GetComponentFromInstance<ChooseMainAccountSlotView>(),
			fb,
			guest.Sid,
			fb.IsBetterThan(guest),
			LoginSystem.FacebookPlatform
		);
		new ChooseMainAccountSlotController(
			GetElementByName<InjectPrefab>("guestSlot").GetComponentFromInstance<ChooseMainAccountSlotView>(),
			guest,
			fb.Sid,
			guest.IsBetterThan(fb),
			LoginSystem.FacebookPlatform
		);
	}

	internal override bool CanBeManuallyClosed()
	{
		return false;
	}
}
