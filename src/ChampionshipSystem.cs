/*
 * Routes championship messages. A request for the current championship comes back through
 * onGetChampionshipInfo, which opens the main window. The previous-championship request carries
 * the requesting window along, so its reply goes back to that window. The static
 * onSetChampionshipActive event tells listeners whether the championship is on; it is raised with
 * the initial-data setting and again whenever a timer ends.
 */
using System;
using Future;

public class ChampionshipSystem : AGameSystem 
{
    public delegate void SetChampionshipActive(bool active);

    public static event SetChampionshipActive onSetChampionshipActive;

	[SubscribeTo(typeof(ChampionshipDTO))]
    public void onGetChampionshipInfo(BRARIMEX.MessageType mt, ChampionshipDTO msg, JS.Data json = null, System.Object data = null)
    {
        if(mt == BRARIMEX.MessageType.GET_CHAMPIONSHIP_INFO)
        {
            openChampionshipMain(msg);
        }
        else if(mt == BRARIMEX.MessageType.GET_PREV_CHAMPIONSHIP_INFO)
        {
            // data is the ChampionshipMain that getPrevChampionshipInfo passed to Send. A null
            // data casts to null and is skipped.
            ChampionshipMain _cm = (ChampionshipMain)data;
            if(_cm != null)
            {
                _cm.onPrevChampionshipInfo(msg);
            }
        }
    }

    protected virtual void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so initial data raises the event only while
        // this system is enabled.
        PreloaderSystem.OnGotInitialData += onInitSettings;
    }

    protected virtual void OnDisable()
    {
		PreloaderSystem.OnGotInitialData -= onInitSettings;
    }

    private static void onInitSettings()
    {
        if(onSetChampionshipActive != null)
		{
			onSetChampionshipActive(_.InitialData.initSettings.isChampionship);
		}
    }

    public void setChampionshipActive(bool active)
	{
        if(onSetChampionshipActive != null)
        {
            onSetChampionshipActive(active);
        }
	}

    public void OpenChampionshipWnd()
    {
        _.Endpoints.Send(BRARIMEX.MessageType.GET_CHAMPIONSHIP_INFO);
    }

    public void getPrevChampionshipInfo(ChampionshipMain championshipMain)
    {
        _.Endpoints.Send(BRARIMEX.MessageType.GET_PREV_CHAMPIONSHIP_INFO, null, true, championshipMain);
    }

    public void ShowRules()
    {
        _.WindowsManager.OpenWindow<MessageWindow>().Init(_.GetSystem<LockitSystem>().GetLockit("fls.championship.info.message"), _.GetSystem<LockitSystem>().GetLockit("fls.championship.info.header"));
    }

    public void showRewards(ChampionshipDTO championshipInfo)
    {
		Prizes rw = _.WindowsManager.OpenWindow<Prizes>();
		rw.Init(championshipInfo.info.rewards);
	}

    private void openChampionshipMain(ChampionshipDTO championshipInfo)
    {
        ChampionshipMain cm = _.WindowsManager.OpenWindow<ChampionshipMain>();
        cm.fillWithData(championshipInfo);
    }

    public void openChampionshipFinished(JS.Data resp)
    {
        ChampionshipFinished cf = _.WindowsManager.OpenWindow<ChampionshipFinished>();
        // The same response is read for the topic and message strings, and then again in
        // ChampionshipFinished as the reward DTO.
        cf.fillWithData(resp["topic"].AsString(), resp["message"].AsString(), this.GetSystem<LockitSystem>().GetLockit("str.rewardsfortourney"), resp);
    }
}
