/*
 * Runs the net fishing buff. updateNet, called with the current time and the buff, returns the
 * seconds left and either moves the net into a pull-ready state or ends it. Clicking the icon
 * opens the backpack or asks the server for the price to end early, and that reply opens a paid
 * confirmation that calls endNet. The static first-timer event tells icons to hide their end
 * button.
 */
using g = _;
using UnityEngine;
using BRARIMEX;
using UnityEngine.UI;
using SimpleJSON;
using JS;


public class NetBuffSystem : AGameSystem
{
	public delegate void OnFinishedFirstNetTimer ();
	public static event OnFinishedFirstNetTimer onFinishedFirstNetTimer;

	BuffsModel buffsModel;

    void Start()
    {
		buffsModel = g.Model.BuffsModel;
    }


	
	[SubscribeTo(typeof(EndNetFishingDTO))]
	public void onEndNetFishing (BRARIMEX.MessageType mt, EndNetFishingDTO msg, JS.Data json, BuffDTO buff)
	{
		Debug.Log (mt + " " + msg + " " + json + " " + buff);

		Send (MessageType.GET_PLAYER_INFO); //update silver and exp

		if (msg != null && msg.fishingOutcome != null)
			g.WindowsManager.OpenWindow<NetFishingContentWindow> ().init (msg.fishingOutcome);
		
		g.GetSystem<BuffsSystem> ().loadBuffs (MessageType.GET_BUFFS);
	}
	
	
	private void goToRottingState (bool showMsg)
	{
		// Set before the event fires, so later updateNet calls end the net instead of showing the
		// message again.
		buffsModel.netPullingAllowed = true;
		
		if (showMsg) {
			var msg = this.GetSystem<LockitSystem>().GetLockit("netBuffReadyNetState");
			g.WindowsManager.OpenWindow<MessageSmallWindow> ().Init(msg);
		}
		
		if (onFinishedFirstNetTimer != null) onFinishedFirstNetTimer();
		
	}
	
	public void endNet() {
		
		g.WindowsManager.GoToMainScreen ();
		
		int fisheryId = g.Model.Profile.currentFisheryId;
		// A current fishery id of zero or less falls back to the last one visited.
		if (fisheryId <= 0) 
			fisheryId = g.Model.Profile.lastFisheryId;
		
		buffsModel.removeBuff (BuffType.net);
			
		Send (MessageType.END_NET_FISHING, new object[]{ fisheryId }, true);
		
		buffsModel.netPullingAllowed = false;
	}
	
	
	[SubscribeTo(typeof(RequestEndNetFishingPriceDTO))]
	public void onEndNetFishingPrice(BRARIMEX.MessageType mt, RequestEndNetFishingPriceDTO msg, JS.Data json, object obj)
	{
		if (onFinishedFirstNetTimer != null) onFinishedFirstNetTimer();

		g.WindowsManager.OpenWindow<EndNetFishingMessageWindow> ().Init (msg);
	}

   private void forceNetPulling() {
		int fisheryId = g.Model.Profile.currentFisheryId;
		if (fisheryId <= 0) 
			fisheryId = g.Model.Profile.lastFisheryId;

		Send (MessageType.REQUEST_END_NET_FISHING_PRICE, new object[]{ fisheryId }, true);
	}

	public void onBuffClick(BuffIcon icon)
	{
		BuffDTO netBuff = g.Model.BuffsModel.get (icon.type);
		// Without an active buff of the icon's type, the backpack opens on that buff item.
		if (netBuff == null) {
			g.GetSystem<BackpackSystem>().OpenBackpack(new BuffItem(icon.type));
		} else {
			forceNetPulling ();
		}			
	}
	
	public bool getGemmyness ()
	{
		return buffsModel.isNetForGems ();
	}
	
	public int updateNet (int now, BuffDTO buff)
	{
		bool isMain = g.WindowsManager.IsWindowOnTop(typeof(MainScreenWindow));
		
		// Before setup the countdown runs to startTimestamp and after it to endTimestamp: with
		// start 100, setup 200, end 500 and now 250, it returns 250.
		int secondsToShow = buff.startTimestamp - now;
		if(now > buff.setupTimestamp)
		{
			secondsToShow = buff.endTimestamp - now;
			if(!buffsModel.netPullingAllowed && isMain)
				goToRottingState(false);
		}
		
		// Expiry is acted on only while the main screen is on top; on other screens the value
		// still returns and nothing else happens.
		if (secondsToShow <= 0) {
            if (isMain)
            { //show erro only if main screen is on top.
                if (buffsModel.netPullingAllowed)
                {
                    endNet();
                }
                else
                {
                    goToRottingState(true);
                }
            }
		}
		return secondsToShow;
	}
}
