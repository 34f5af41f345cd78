/// <summary>
/// Data shape of a room: id, name, image, description, context id, capacity bounds, level
/// requirements, prize and entry fee. The fee's currency setter stores Currency.FromId of the given
/// id.
/// </summary>
public class RoomTemplate
{
	public string id;
	public string name;
	public string image;

	public string description;

	public string context_id;

	public CapacityDTO capacity;

	public EventInHubDTO.LevelRestrictionsDTO requirements;

	public RewardDTO prize;

	public RoomFee fee;

	public class RoomFee
	{
		public int value;
		public Currency _currency;

		public string currency
		{
			set { _currency = Currency.FromId(value); }
		}
	}

	public class CapacityDTO
	{
		public int min;
		public int max;
	}
}
