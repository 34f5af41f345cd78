/// <summary>
/// Full seasonal event data: general info, own standing, rewards, quests, subquests and the
/// promotion, which may be null.
/// </summary>
public class SeasonalEventDTO
{
	public EventGeneralDTO general;
	public EventMeDTO me;
	public EventRewardsDTO rewards;
	public EventMainQuestDTO[] mainQuests;
	public EventSubquestDTO[] subquests;
	public EventPromotionDTO promotion;
}
