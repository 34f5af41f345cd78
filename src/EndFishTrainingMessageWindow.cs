/*
 * Confirmation window for skipping fish training: init must run first to keep the fish id and the
 * owning info window, then a confirm click sends SKIP_TRAINING with that id, sets the info
 * window's timer to -1 and closes.
 */
using g = _;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;


public class EndFishTrainingMessageWindow : WindowComponent
{
	NetBuffSystem netBuffSystem;
	int FishID;
	FishInfoWindow fishinfo;

	public void init( SkipTrainingDTO skip, int fishId, FishInfoWindow window)
	{
		FishID = fishId;
		fishinfo = window;
		netBuffSystem = this.GetSystem<NetBuffSystem> ();
		GetElementByName<Text> ("textTitle").text = GetLockit ("skipTrainingTitle");
		GetElementByName<Text> ("textMessage").text = GetLockit ("skipTrainingTitle");
		GetText ("textConfirm").text = GetLockit ("skipTrainingBtn");
	}


	public void onClick ()
	{
		g.Endpoints.Send (BRARIMEX.MessageType.SKIP_TRAINING, new object[]{ FishID });
		fishinfo.timer = -1;
		closeContainer ();
	}

	public void closeContainer ()
	{
		Close ();
	}

}
