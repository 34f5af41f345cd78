using System.Linq;
using _;

public class EventRankingWindow : WindowComponent
{
    private Future<GetEventRankingDTO> rankFuture;
    private Future<System.Collections.Generic.List<SocialPlayerProfile>> profilesFuture;
    private Future<SocialPlayerProfile> myProfileFuture;
    private GetEventRankingDTO rankingModel;
    private System.Collections.Generic.Dictionary<string, SocialPlayerProfile> profiles;

    public void fill()
    {
        myProfileFuture = GetSystem<LoginSystem>().getMyProfile().then((myProfile) =>
        {
            _WindowsManager.addSubWindow<RankingBestFishSlot>(getElementByName("panelMe")).fillWithData(Model.seasonalEvents.me, myProfile);
        });

        rankFuture = GetSystem<EventsSystem>().getEventRanking().then((eventRanking) =>
        {
            rankingModel = eventRanking;
            var ids = eventRanking.people.Select((p) => p.portalId).ToList();
            profilesFuture = GetSystem<LoginSystem>().getProfiles(ids).then((tmp) =>
            {
                profiles = tmp.ToDictionary((profile) => profile.id);
                GetComponent<SlotsWheel>().populateScroll((index, _slot) =>
                {
                    EventPersonDTO person = rankingModel.people[index];

                    if (person != null && profiles.ContainsKey(person.portalId)) 
                    {
                        person.social = profiles[person.portalId];
                    }

                    (_slot as RankingBestFishSlot).fillWithData(person);
                }, profiles.Count);
            });
        });
    }

    public override void onClose()
    {
        if (rankFuture != null)
        {
            rankFuture.cancel();
        }

        if (profilesFuture != null)
        {
            profilesFuture.cancel();
        }

        if (myProfileFuture != null)
        {
            myProfileFuture.cancel();
        }
    }

    public void onRewardsClick()
    {
        Prizes window = _WindowsManager.OpenWindow<Prizes>();
        window.fillWithData(rankingModel.rewards, RewardDTO.Context.EventRanking);
    }

    public void onInfoClick()
    {
        string content = getLockit("fls.ranking.reward.info").Replace("{value}", rankingModel.info.max.ToString());
        _WindowsManager.OpenWindow<MessageWallOfTextLeft>().init(string.Empty, content);
    }
}
