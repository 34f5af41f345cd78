/*
 * Countdown page shown before the next championship. It shows the message and counts down from
 * info.toStart. At zero it marks the championship active and closes the enclosing window. The end
 * handler is detached when the page is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChampionshipTimeToNext : ChampionshipSubpage
{
    private TimerComponent timerComponent;
    private ChampionshipDTO championshipInfo;

	public override void FillWithData(ChampionshipDTO _championshipInfo)
	{
        championshipInfo = _championshipInfo;
        GetElementByName<Text>("textMessage").text = championshipInfo.message;

        timerComponent = GetElementByName("panelTimer").AddSubWindow<TimerComponent>();
        timerComponent.initWithoutStart(championshipInfo.info.toStart);
        timerComponent.onEnd += onFinishedTimer;
        timerComponent._start();
	}

    private void onFinishedTimer()
    {
        _.GetSystem<ChampionshipSystem>().setChampionshipActive(true);
        Container.Close(false);
    }

    protected virtual void OnDestroy()
    {
        timerComponent.onEnd -= onFinishedTimer;
    }
}
