/// <summary>
/// A ranking entry whose write-only type setter maps the server string to RankType; "points" and
/// any unknown value both become Points.
/// </summary>
public class PersonDTO : PlayerAvatarDTO
{
	public enum RankType { Weight, Count, Points, Chip }
	public int place;
	public new string type {
		set {
			switch (value) {
				case "weight":
					_Type = RankType.Weight;
					break;
				case "count":
					_Type = RankType.Count;
					break;
				case "points":
				default:
					_Type = RankType.Points;
					break;
				case "chip":
					_Type = RankType.Chip;
					break;
			}
		}
	}
	public new RankType _Type;
	public long score;
}
