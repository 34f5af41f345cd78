/// <summary>
/// Sends the daily bonus claim, and when the reward message arrives, passes it to the popup if one
/// is open; otherwise the reward is dropped.
/// </summary>
public class DailyBonusSystem : AGameSystem
{
    [SubscribeTo(typeof(DailyBonusRewardDTO))]
    public void handleRewardClaim(global::BRARIMEX.MessageType mt, DailyBonusRewardDTO msg, JS.Data json = null, object data = null)
    {
        var popup = @_.WindowsManager.GetWindow<DailyBonusPopupWindow>();
        if (popup != null)
        {
            popup.ReceiveClaim(msg);
        }
    }

    public void claim()
    {
        Send(global::BRARIMEX.MessageType.APPLY_DAILY_BONUS);
    }
}
