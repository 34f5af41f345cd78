/*
 * Shows a lottery's rewarded players in a fullscreen ranking window with a ribbon text; once their
 * social profiles load, each player fills a RankingSlot in the scroll with the lottery's currency.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LotteryEventRanking : WindowComponent
{
    public Text ribbon;

    Dictionary<string, SocialPlayerProfile> Profiles;
    Future<List<SocialPlayerProfile>> ProfilesFuture;

    public void Init(string windowTitle, string ribbonText, PlayerAvatarDTO[] players, Currency currency)
    {
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(windowTitle, this, false);
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Title.transform.parent.SetParent(transform);
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Title.transform.parent.SetAsLastSibling();


        ribbon.text = ribbonText;
        // With no players, no profile request is made and the scroll is left unpopulated; only the
        // title and ribbon are set.
        if (players.Length > 0)
        {
            var playersIds = players.Select(p => p.portalId).ToList();
            ProfilesFuture = _.GetSystem<LoginSystem>().GetProfiles(playersIds).then((List<SocialPlayerProfile> tmp) =>
            {
                // Profiles are indexed by id, and ToDictionary throws if two profiles share an id;
                // the slots read their data from players itself.
                Profiles = tmp.ToDictionary(profile => profile.id, profile => profile);
                GetElementByName<SlotsWheel>("rankingContent").PopulateScroll<RankingSlot>((int index, WindowElement _slot) =>
                {
                    RankingSlot slot = (_slot as RankingSlot);
                    if (players.Length > index)
                    {
                        slot.InitForLotteryRanking(players[index], currency);
                    }
                    else
                    {
                        Debug.LogError("Somethings wrong with populate scroll. What is it? players length: " + players.Length + ", index: " + index);
                    }
                }, players.Length);
            });
        }
    }
}
