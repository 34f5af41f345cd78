/// <summary>
/// Extends the hub event with its days, its recommended ids and a ranking made of the player's own
/// entry and a list of players. The person's type setter maps "weight" and "count" to their enum
/// values and any other string, null included, to Points. It has no getter, so the result can be
/// read back only through _Type.
/// </summary>
public class EventAlbumMainDTO: EventInHubDTO
{
    public DayDTO[] days;

    public int[] recommended;

    public EventAlbumMainDTO.RankDTO rank;

    public class RankDTO
    {
        public RankDTO.PersonDTO me;

        public RankDTO.PersonDTO[] players;

        public class PersonDTO : PlayerAvatarDTO
        {
            public enum RankType
            {
                Weight,
                Count,
                Points
            }
            public int place;
            public int score;
            public RankDTO.PersonDTO.RankType _Type;

            public string type
            {
                set
                {
                    switch (value)
                    {
                    case "weight":
                        _Type = RankDTO.PersonDTO.RankType.Weight;
                        break;
                    case "count":
                        _Type = RankDTO.PersonDTO.RankType.Count;
                        break;
                    default:
                        _Type = RankDTO.PersonDTO.RankType.Points;
                        break;
                    }
                }
            }
        }
    }

}
