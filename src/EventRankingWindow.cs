/*
 * Ranking tab of the event window. fill starts two requests. One fetches the player's own profile
 * and draws it into panelMe with their event points and place. The other fetches the event
 * ranking, then looks up profiles for every listed portalId and populates the SlotsWheel. The
 * three futures are kept so that OnClosing can cancel whichever ones were started.
 */
using System.Linq;
using static _;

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
            GetElementByName("panelMe").AddSubWindow<RankingBestFishSlot>().FillWithData(myProfile.getPhotoURL(), myProfile.level, myProfile.countryCode, myProfile.portalId, myProfile.getName(), Model.seasonalEvents.me.points.ToString(), false, Model.seasonalEvents.me.place);
        });

        rankFuture = GetSystem<EventsSystem>().getEventRanking().then((eventRanking) =>
        {
            rankingModel = eventRanking;
            var ids = eventRanking.people.Select((p) => p.portalId).ToList();
            // The profile lookup starts only after the ranking arrives, because it needs the
            // ranking's portal ids. Until then profilesFuture stays null.
            profilesFuture = GetSystem<LoginSystem>().GetProfiles(ids).then((tmp) =>
            {
                // Profiles are keyed by id for lookup by portalId. ToDictionary throws on a
                // duplicate id.
                profiles = tmp.ToDictionary((profile) => profile.id);
                GetComponent<SlotsWheel>().PopulateScroll<RankingBestFishSlot>((index, _slot) =>
                {
                    EventPersonDTO person = rankingModel.people[index];

                    // Without a matching profile, the person keeps whatever social value it
                    // already had.
                    if (person != null && profiles.ContainsKey(person.portalId)) 
                    {
                        person.social = profiles[person.portalId];
                    }

                    (_slot as RankingBestFishSlot).FillWithData(person.social.getPhotoURL(), person.social.level, person.countryCode, person.portalId, person.social.getName(), person.points.ToString(), false, person.place.ToString());
                }, rankingModel.people.Length);
            });
        });
    }

    private void Awake()
    {
        onClose = OnClosing;
    }

    private void OnClosing()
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

    /// <summary>
    /// Both click handlers read rankingModel, which is set only once the ranking request has
    /// completed.
    /// </summary>
    public void onRewardsClick()
    {
        Prizes window = WindowsManager.OpenWindow<Prizes>();
        window.Init(rankingModel.rewards);
    }

    public void onInfoClick()
    {
        string content = GetLockit("fls.ranking.reward.info").Replace("{value}", rankingModel.info.max.ToString());
        WindowsManager.OpenWindow<MessageWallOfTextLeft>().init(string.Empty, content);
    }
}
