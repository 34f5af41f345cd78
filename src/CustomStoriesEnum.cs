/// <summary>
/// Kinds of shareable story; all five members end in "_share", valued 0 to 4.
/// </summary>
public enum CustomStoriesEnum {
	achievement_share,
	level_up_share,
	winning_machine_share,
	caught_fish_share,
	seasonal_event_rewards_share
}
