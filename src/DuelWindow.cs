/*
 * Shows the duel lobby: player stats, up to five recent opponents, and one main button that either
 * claims a ready reward or joins the duel queue. OpenDuelWindow requests GET_DUELS_QUEUE and, when
 * the reply arrives, opens the window and passes the message to Init. Init fills the fullscreen
 * frame, the top panel with ranking and buckets buttons, the stat rows and the opponent slots.
 * Init also caches the profile's rewardReady flag, which OnPlayClick reads and clears after
 * sending a claim.
 */
using UnityEngine;

public class DuelWindow : WindowComponent
{
	const string TITLE = "fls.duels.versus.info.header";

	const string YOUR_STATS = "fls.duels.versus.stats";
	const string YOUR_RANK = "fls.duels.versus.label.rank";
	const string BEST_RANK = "fls.duels.versus.label.best";
	const string WON_NUM = "fls.duels.versus.label.wins";
	const string LAST_ENEMIES = "fls.duels.versus.opponents";
	const string PLAY_BUTTON = "fls.duels.versus.enter.button";
	const string DUEL_INFO = "fls.duels.versus.info.message";
	const string NO_OPPONENTS = "fls.duels.versus.opponents_empty";
	const string GET_REWARD = "fls.duels.finished.tooltip.accessible";

    [HideInInspector]
	[SerializeField] InjectPrefab topTextAndButtonPanelInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab yourStatsInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab rankInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab bestRankInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab wonAmountInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab lastEnemiesInjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab enemySlot_0InjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab enemySlot_1InjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab enemySlot_2InjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab enemySlot_3InjectPrefab;
    [HideInInspector]
    [SerializeField] InjectPrefab enemySlot_4InjectPrefab;
    [SerializeField] UnityEngine.UI.Button mainButtonButton;
    [SerializeField] UnityEngine.UI.Button infoButton;
    [HideInInspector]
    [SerializeField] UnityEngine.UI.Text buttonTextText;
    [SerializeField] UnityEngine.UI.Text noOpponentsInfo;

    [SerializeField] UnityEngine.Sprite backgroundSprite;

    /// <summary>
    /// Gathers the five serialized slot fields into an array on first access and reuses it
    /// afterward, so Init can loop over them by index.
    /// </summary>
    InjectPrefab[] enemiesSlots { get { return _enemiesSlots ?? (_enemiesSlots = new InjectPrefab[] { enemySlot_0InjectPrefab, enemySlot_1InjectPrefab, enemySlot_2InjectPrefab, enemySlot_3InjectPrefab, enemySlot_4InjectPrefab }); } }
    InjectPrefab[] _enemiesSlots;

    /// <summary>
    /// Copied from the profile in Init and cleared locally by OnPlayClick, so the button switches
    /// to play right after a claim.
    /// </summary>
    bool rewardReady;

    public void Init(DuelsQueueDTO msg)
    {
        GetElementByName<InjectPrefab>("bg", false).GetComponentFromInstance<FullscreenWindow>()
            .Init(OftenUsedLockits.GetLockit(TITLE), this);
        var topPanel = topTextAndButtonPanelInjectPrefab.GetComponentFromInstance<TopTextAndButtonConnector>();
        topPanel.ImageBg.sprite = backgroundSprite;
        // Moves the background 38 units up from its current local position rather than to a fixed
        // spot.
        topPanel.ImageBg.transform.localPosition += new UnityEngine.Vector3(0, 38, 0);
        // The two button actions open the ranking window and the buckets window; the two nulls are
        // the view's other arguments.
        new TopTextAndButtonView(
            topPanel,
            null,
            null,
            new Pair<ButtonIcon, System.Action>[] {
                new Pair<ButtonIcon, System.Action>(ButtonIcon.Podium, () => DuelRanking.OpenWindow()),
                new Pair<ButtonIcon, System.Action>(ButtonIcon.Chest, () => DuelsBucketsWindow.OpenWindow())
            });

        yourStatsInjectPrefab.GetComponentFromInstance<TitleSeparator>().Text = OftenUsedLockits.GetLockit(YOUR_STATS);
        lastEnemiesInjectPrefab.GetComponentFromInstance<TitleSeparator>().Text = OftenUsedLockits.GetLockit(LAST_ENEMIES);
        var rank = rankInjectPrefab.GetComponentFromInstance<SomeStatRow>();
        rank.StatName = OftenUsedLockits.GetLockit(YOUR_RANK);
        rank.Value = msg.stats.rank.ToString();
        var bestRank = bestRankInjectPrefab.GetComponentFromInstance<SomeStatRow>();
        bestRank.StatName = OftenUsedLockits.GetLockit(BEST_RANK);
        bestRank.Value = msg.stats.best.ToString();
        var wonAmount = wonAmountInjectPrefab.GetComponentFromInstance<SomeStatRow>();
        wonAmount.StatName = OftenUsedLockits.GetLockit(WON_NUM);
        wonAmount.Value = msg.stats.wins.ToString();
        noOpponentsInfo.text = OftenUsedLockits.GetLockit(NO_OPPONENTS);
        // The empty-list label shows only when the server returns zero opponents; opponents must
        // not be null.
        noOpponentsInfo.gameObject.SetActive(msg.opponents.Length == 0);
        var slots = enemiesSlots;
        // Opponents fill slots in order and extra slots are hidden: with 3 opponents slots 0 to 2
        // show and 3 and 4 hide; any beyond five are not shown.
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < msg.opponents.Length)
            {
                slots[i].gameObject.SetActive(true);
                slots[i].GetComponentFromInstance<AvatarWindow>().Init(msg.opponents[i].portalId);
            }
            else
            {
                slots[i].gameObject.SetActive(false);
            }
        }
        // Assigns and tests rewardReady in one expression, choosing the claim label when a reward
        // is ready and the play label otherwise.
        buttonTextText.text = (rewardReady = _.Model.Profile.duels.rewardReady) ? OftenUsedLockits.GetLockit(GET_REWARD) : OftenUsedLockits.GetLockit(PLAY_BUTTON);
        // Listeners are cleared before adding, so repeated Init calls leave a single handler on
        // each button.
        mainButtonButton.onClick.RemoveAllListeners();
        mainButtonButton.onClick.AddListener(OnPlayClick);
        infoButton.onClick.RemoveAllListeners();
        infoButton.onClick.AddListener(OnInfoClick);
    }

    void OnPlayClick()
    {
        if (rewardReady)
        {
            // The claim is sent with no payload and the local state is reset at once, without
            // waiting for the server's reply.
            _.Endpoints.Send<ResponseDTO>(BRARIMEX.MessageType.CLAIM_DUEL_REWARD, null, false, null, null, false);
            rewardReady = false;
            buttonTextText.text = OftenUsedLockits.GetLockit(PLAY_BUTTON);

        }
        else
        {
            _.GetSystem<RoomSystem>().EnterQueue(RoomSystem.RoomType.duel);
        }
	}

    void OnInfoClick()
    {
        _.WindowsManager.OpenWindow<MessageWindow>().Init(OftenUsedLockits.GetLockit(DUEL_INFO));
    }

    public static void OpenDuelWindow()
    {
        // The window is opened only inside the reply callback, so Init always receives server
        // data.
        _.Endpoints.Send<DuelsQueueDTO>(BRARIMEX.MessageType.GET_DUELS_QUEUE, new object[0], true, null, msg =>
        {
            _.WindowsManager.OpenWindow<DuelWindow>().Init(msg);
        }, false);
    }
}
