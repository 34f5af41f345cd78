/*
 * While enabled, sends a REFRESH_MESSAGES request every 21 seconds. It is enabled after login and
 * after the minigame closes, and disabled on logout and when fishing starts.
 */
using UnityEngine;


public class RefresherSystem : AGameSystem
{
    const int REFRESH_FREQUENCY = 20;

    private bool isEnabled = false;
    private int currentTick = REFRESH_FREQUENCY;


    void Start()
    {
        LoginSystem._OnLoginFinished += enable;
        LoginSystem.onLogout += disable;
        FishingSystem.onMinigameClose += enable;
        FishingSystem.onStartedFishing += disable;
    }

    public void enable()
    {
        // The flag stops the handler being added twice when two enabling events fire in a row.
        if (!isEnabled)
        {
            isEnabled = true;
            Timer.onEachSecond += onUpdate;
        }
    }

    public void disable()
    {
        if (isEnabled)
        {
            isEnabled = false;
            Timer.onEachSecond -= onUpdate;
        }
    }

    void onUpdate()
    {
        // The post-decrement checks 20 down to 0, so a refresh happens on the 21st tick.
        // refreshNow then sets the countdown back to 20.
        if (currentTick-- == 0)
        {
			refreshNow();
        }
    }

	public void refreshNow()
	{
		currentTick = REFRESH_FREQUENCY;
		Send(BRARIMEX.MessageType.REFRESH_MESSAGES, new object[] { new string[] {} }, false, null);
	}
}
