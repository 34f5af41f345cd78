/// <summary>
/// A talent level's state: Locked, YouCanPay or YouHave, in that order.
/// </summary>
public enum TalentLevelStatus
{
	Locked,
	YouCanPay,
	YouHave
}
