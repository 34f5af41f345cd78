/*
 * Championship info tab. It lists the championship fish, runs a countdown while the championship
 * is running, and wires the rules and prizes buttons to the championship system. When the
 * countdown ends, it turns the championship off and closes the enclosing window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChampionshipInfo : ChampionshipSubpage
{
    private int TimeToEnd;
    private ChampionshipDTO ChampionshipInfoDTO;

    public override void FillWithData(ChampionshipDTO championshipInfoDTO)
    {
        ChampionshipInfoDTO = championshipInfoDTO;
        TimeToEnd = ChampionshipInfoDTO.info.toEnd;

        // info.fishes must not be null, since building a List from null throws
        // ArgumentNullException.
        List<FishDTO> storageItems = new List<FishDTO>(ChampionshipInfoDTO.info.fishes);

        ScrollBehaviour swipe = GetComponent<ScrollBehaviour>();
        swipe.PopulateScroll<FishInfoSlot, FishDTO>(storageItems, new object[] { "simplify" });

        // Only status 1 gets a live timer, started from toEnd. Every other status hides the timer
        // and shows the finished text instead.
        if (ChampionshipInfoDTO.status == 1)
        {
            TimerComponent timer = GetElementByName("panelTimer").AddSubWindow<TimerComponent>();
            timer.initWithoutStart(TimeToEnd);
            timer.onEnd += onTimerEnd;
            timer._start();
        }
        else
        {
            GetElementByName("panelTimer").SetActive(false);
            GetElementByName<Text>("textChampionshipEnd").text = GetLockit("fls.championship.finished");
        }

        GetElementByName<InjectPrefab>("buttonTournamentInfo").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Info, () => _.GetSystem<ChampionshipSystem>().ShowRules());
        GetElementByName<InjectPrefab>("buttonTournamentPrizes").GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Badge, () => _.GetSystem<ChampionshipSystem>().showRewards(ChampionshipInfoDTO));
    }

	private void onTimerEnd()
    {
        // Listeners are told the championship is off before the container closes.
        _.GetSystem<ChampionshipSystem>().setChampionshipActive(false);
        Container.Close(false);
    }
}
