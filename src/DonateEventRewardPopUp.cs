/// <summary>
/// Popup variant of the reward window with three ways in: by level, by ranking place and points, or
/// by title and label text. Each path hooks the child Blende so that pressing on it closes the
/// popup. The two added overloads fill the prize view differently and repeat the base fullscreen
/// caption setup themselves.
/// </summary>
public class DonateEventRewardPopUp : DonateEventReward
{
    public override void Init(int level, EventRewardDTO reward)
    {
        base.Init(level, reward);
        PrepareBlende();
    }

    public void Init(int place, long points, EventRewardDTO reward)
    {
        PrepareBlende();
        rewardWindow.FillForRanking(place, points, reward, true);
        FullscreenWindow fullscreenWindow = GetComponentInChildren<FullscreenWindow>();
        if (fullscreenWindow != null)
        {
            fullscreenWindow.Init(GetLockit("fls.donate.event.threshold.next"), this);
        }
    }

    public void Init(string title, string label, EventRewardDTO reward)
    {
        PrepareBlende();
        rewardWindow.Fill(title, label, reward, true);

        FullscreenWindow fullscreenWindow = GetComponentInChildren<FullscreenWindow>();
        if (fullscreenWindow != null)
        {
            fullscreenWindow.Init(GetLockit("fls.donate.event.threshold.next"), this);
        }
    }

    private void PrepareBlende()
    {
        // Expects a Blende child, and each Init call adds one more close handler to it.
        Blende blende = GetComponentInChildren<Blende>();
        blende.OnPointerDownOnBlende += delegate
        {
            _.WindowsManager.CloseWindow(this);
        };
    }
}
