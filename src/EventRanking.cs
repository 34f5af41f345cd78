/*
 * Shows an event leaderboard in a fullscreen window, with the player's own row in panelMe and
 * every ranked player in a scroll, each filled by RankingBestFishSlot once social profiles arrive.
 * The hub-aware Init first runs the basic Init. It then picks, by event type, what the rewards
 * button opens and which rules text the info button shows, and hides the rewards button when a
 * donate or magazine event has no reward for the player.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class EventRanking : WindowComponent
{
    private SeasonalFishEventRankDTO RankingModel;

    public void Init(string windowTitle, RankDTO rank, bool forcePoints = false)
    {
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Init(windowTitle, this, false);
        // Moving the title's parent under this window and making it the last sibling puts it after
        // the ranking content, so Unity's UI draws it on top.
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Title.transform.parent.SetParent(transform);
        GetElementByName<InjectPrefab>("bg").GetComponentFromInstance<FullscreenWindow>().Title.transform.parent.SetAsLastSibling();
        // The own-profile and player-profile requests run independently, so panelMe and the scroll
        // may fill in either order.
        _.GetSystem<LoginSystem>().getMyProfile().then(myProfile =>
        {
            rank.me.social = myProfile;
            // Clearing panelMe first keeps a single own-row slot if this Init runs again on the
            // same window.
            GetElementByName("panelMe").RemoveChildren();
            GetElementByName("panelMe").AddSubWindow<RankingBestFishSlot>().FillWithData(rank.me, false, forcePoints);
        });
        // Profiles are requested by portalId and matched back to each row by the same key; a
        // player with no returned profile gets a null social.
        var players = rank.players.Select(p => p.portalId).ToList();
        _.GetSystem<LoginSystem>().GetProfiles(players).then((Profiles) =>
        {
            // Creates rank.players.Length rows; the callback fills the slot at each row index.
            GetElementByName<SlotsWheel>("rankingContent").PopulateScroll<RankingBestFishSlot>((int index, WindowElement _slot) =>
            {
                PersonDTO[] rankArr = rank.players;
                if (rankArr.Length > index)
                {
                    PersonDTO person = rank.players[index];
                    if (person != null)
                    {
                        person.social = Profiles.FirstOrDefault(sp => sp.portalId == person.portalId);
                    }

                    // Rows with a reward pass it to the slot; the others use the overload without
                    // one.
                    if (person.reward != null)
                    {
                        (_slot as RankingBestFishSlot).FillWithData(person, true, person.reward);
                    }
                    else
                    {
                        (_slot as RankingBestFishSlot).FillWithData(person, true);
                    }
                }
                else
                {
                    Debug.LogError("Somethings wrong with populate scroll. What is it? players length: " + rankArr.Length + ", index: " + index);
                }
            }, rank.players.Length);
        });
    }

    public void Init(string windowTitle, RankDTO rank, EventInHubDTO hub)
    {
        string rulesKey;

        bool forceScore = true;
        // Short events pass forcePoints false; every other hub type passes true.
        if (hub is EventShortMainDTO)
        {
            forceScore = false;
        }

        // Runs first so the title, own row and scroll are set up before the buttons below are
        // wired.
        this.Init(windowTitle, rank, forceScore);

        System.Action btnAction;

        var showPrizeButton = true;

        if (hub is EventShortMainDTO)
        {
            btnAction = () => {
                // Short-event rewards are fetched from the server by hub id on every press rather
                // than read from rank.
                _.Endpoints.SendAndRespond<EventRewardDTO[]>(BRARIMEX.MessageType.GET_FISH_EVENT_RANK_REWARDS, new object[] { hub.id }, true, (rewards) =>
                {
                    _.WindowsManager.OpenWindow<Prizes>().Init(rewards);
                });
            };

            rulesKey = "fls.events.rules.short";
        }
        else if (hub is EventAlbumMainDTO)
        {
            btnAction = () =>
            {
                _.WindowsManager.OpenWindow<Prizes>().Init((rank as SeasonalFishEventRankDTO).rewards);
            };
            rulesKey = "fls.events.rules.album";
        }
        else if (hub is DonateEventPrimaryDTO || hub is MagazineEventDTO)
        {
            btnAction = () =>
            {
                if (rank.me.reward != null)
                {
                    _.WindowsManager.OpenWindow<DonateEventRewardPopUp>().Init(rank.me.place, rank.me.score, rank.me.reward);
                }
            };
            // With no personal reward, showPrizeButton hides the rewards button for these two
            // event types.
            if (rank.me.reward == null)
            {
                showPrizeButton = false;
            }
            rulesKey = "fls.donate.event.info.message";
        } 
        else
        {
            // Any other hub, seasonal included, reads rewards from rank cast to
            // SeasonalFishEventRankDTO.
            btnAction = () =>
            {
                _.WindowsManager.OpenWindow<Prizes>().Init((rank as SeasonalFishEventRankDTO).rewards);
            };
            rulesKey = "fls.events.rules.seasonal";
        }

        GameObject gameObject = GetElementByName("infoButton");
        gameObject.SetActive(true);
        InjectPrefab injectPrefab = gameObject.GetComponent<InjectPrefab>();
        injectPrefab.GetComponentFromInstance<Button>().onClick.AddListener(() =>
            {
                // rulesKey is captured, so the text shown is the one chosen for this hub's type.
                _.WindowsManager.OpenWindow<MessageWindow>().Init(GetLockit(rulesKey), GetLockit("fls.events.rules.title"));
            });


        GameObject rewardBtn = GetElementByName("rewardsButton");
        rewardBtn.SetActive(showPrizeButton);
        rewardBtn.GetComponent<InjectPrefab>().GetComponentFromInstance<SmallButton>().Init(ButtonIcon.Badge, btnAction);
    }

    void OnDestroy () {
	}
}
