/// <summary>
/// Shows the outcome screen after a one-on-one duel and lets the player claim a duel reward or
/// queue again. Init fills everything from a DuelOneOnOneResult: InitResult picks the win, lose or
/// draw ribbon and colours, then names, ratings, fish weights and duel point progress are written.
/// Init also stores rewardToRecive, which OnPLayAgainClick later reads to choose between claiming
/// and queueing. Separately, ToggleExtending flips the expand flag, and Update animates the height
/// of bg between 400 and 600 toward that state every frame.
/// </summary>
public class DuelResult : WindowComponent
{
	/// <summary>
	/// Resized every frame by Update, so its height is set by code and not by layout.
	/// </summary>
	public UnityEngine.RectTransform bg;

	const string POINTS_INFO = "fls.duels.finished.tooltip.gathering";
	const string BUTTON_TEXT = "fls.scratch.rewards.empty";
	const string GET_REWARD = "fls.duels.finished.tooltip.accessible";
    const string REWARD_READY = "fls.duels.finished.tooltip.accessible";
    const string ALREADY_GOT_REWARD = "fls.duels.finished.tooltip.waiting";

    /// <summary>
    /// Fraction of the 0..1 expansion progress moved per second; with 2, a full open or close takes
    /// 0.5 seconds.
    /// </summary>
    [UnityEngine.SerializeField] float expandingSpeed;
	/// <summary>
	/// Target state read by Update; true drives the panel toward EXPANDED_HEIGTH, false toward
	/// NORMAL_HEIGTH.
	/// </summary>
	[UnityEngine.SerializeField] bool expand;
	[UnityEngine.SerializeField] UnityEngine.AnimationCurve expandingCurve;

	/// <summary>
	/// Expansion progress kept in 0..1 by the clamp in Update, and fed through expandingCurve
	/// before mapping to a height.
	/// </summary>
	float currentPosition;

	const float NORMAL_HEIGTH  = 400.0f;
	const float EXPANDED_HEIGTH = 600.0f;

	public enum Result { Draw, Lose, Win }

	[UnityEngine.SerializeField] SituationElements winElements;
	[UnityEngine.SerializeField] SituationElements loseElements;
	[UnityEngine.SerializeField] SituationElements drawElements;

	[UnityEngine.SerializeField] UnityEngine.Sprite arrowsDown;
	[UnityEngine.SerializeField] UnityEngine.Sprite arrowsUp;

	[UnityEngine.SerializeField] UnityEngine.UI.Image expandingArrows;
	[UnityEngine.SerializeField] UnityEngine.UI.Image topRibbon;
	[UnityEngine.SerializeField] UnityEngine.UI.Image wideRibbon;
	[UnityEngine.SerializeField] UnityEngine.UI.Image leftWeightBG;
	[UnityEngine.SerializeField] UnityEngine.UI.Image rightWeightBG;

	[UnityEngine.SerializeField] UnityEngine.UI.Text ribbonText;

	[UnityEngine.SerializeField] InjectPrefab meAvatar;
	[UnityEngine.SerializeField] InjectPrefab opponentAvatar;

	[UnityEngine.SerializeField] UnityEngine.UI.Text meName;
	[UnityEngine.SerializeField] UnityEngine.UI.Text mePoints;
	[UnityEngine.SerializeField] UnityEngine.UI.Text otherName;
	[UnityEngine.SerializeField] UnityEngine.UI.Text otherPoints;
	[UnityEngine.SerializeField] UnityEngine.UI.Text eloDiff;
	[UnityEngine.SerializeField] UnityEngine.UI.Text meFish1;
	[UnityEngine.SerializeField] UnityEngine.UI.Text meFish2;
	[UnityEngine.SerializeField] UnityEngine.UI.Text otherFish1;
	[UnityEngine.SerializeField] UnityEngine.UI.Text otherFish2;
	[UnityEngine.SerializeField] UnityEngine.UI.Text meSum;
	[UnityEngine.SerializeField] UnityEngine.UI.Text otherSum;
	[UnityEngine.SerializeField] UnityEngine.UI.Text pointsInfo;
	[UnityEngine.SerializeField] UnityEngine.UI.Text pointsCount;
	[UnityEngine.SerializeField] UnityEngine.UI.Text button;
	[UnityEngine.SerializeField] UnityEngine.UI.Button fish1Btn;
	[UnityEngine.SerializeField] UnityEngine.UI.Button fish2Btn;
	[UnityEngine.SerializeField] UnityEngine.UI.Image fish1Img;
	[UnityEngine.SerializeField] UnityEngine.UI.Image fish2Img;
	[UnityEngine.SerializeField] UnityEngine.RectTransform lengor;
	[UnityEngine.SerializeField] UnityEngine.UI.Text buttonText;
	/// <summary>
	/// Set only in Init and read by OnPLayAgainClick, so the button acts on the state seen when the
	/// result was shown.
	/// </summary>
	bool rewardToRecive;

	public void Init(DuelOneOnOneResult msg)
	{
		// msg.Result throws on an unknown result string, so nothing below runs unless the outcome
		// is win, lose or draw.
		InitResult(msg.Result);
		meAvatar.GetComponentFromInstance<AvatarNew>().Init(new AvatarInfo(msg.me.avatar));
		meName.text = msg.me.avatar.social.getName();
		mePoints.text = msg.me.avatar.elo + OftenUsedLockits.GetLockit("pkt");
		// Both players' course arrays must hold at least two entries; the sums shown are just the
		// first two scores added.
		meFish1.text = WeightUtil.GetWeightString(msg.me.course[0].score);
		meFish2.text = WeightUtil.GetWeightString(msg.me.course[1].score);
		meSum.text = WeightUtil.GetWeightString(msg.me.course[0].score + msg.me.course[1].score);
		opponentAvatar.GetComponentFromInstance<AvatarNew>().Init(new AvatarInfo(msg.opponent.avatar));
		otherName.text = msg.opponent.avatar.social.getName();
		otherPoints.text = msg.opponent.avatar.elo + OftenUsedLockits.GetLockit("pkt");
		otherFish1.text = WeightUtil.GetWeightString(msg.opponent.course[0].score);
		otherFish2.text = WeightUtil.GetWeightString(msg.opponent.course[1].score);
		otherSum.text = WeightUtil.GetWeightString(msg.opponent.course[0].score + msg.opponent.course[1].score);
		// Zero and positive diffs get a leading plus: 12 shows "+12", 0 shows "+0", -5 shows "-5".
		eloDiff.text = msg.elo_diff >= 0 ? "+" + msg.elo_diff : msg.elo_diff.ToString();
		var pointsBefore = new ProfileDTO.DuelPointsDTO.Points(_.Model.Profile.duels.points);
		// Adds this duel's DuelPoints reward to the current count, capped at the limit: limit 10,
		// current 8, reward 5 gives Min(10, 13) = 10.
		pointsBefore.current = UnityEngine.Mathf.Min(pointsBefore.limit, pointsBefore.current + (int)msg.reward.Currencies.Get(Currency.DuelPoints));
		// A reward is claimable only if the profile flags it ready and the capped count has
		// reached the limit.
		rewardToRecive = _.Model.Profile.duels.rewardReady && pointsBefore.current == pointsBefore.limit;
	    ProfileDTO.DuelPointsDTO duels = _.Model.Profile.duels;
		if (rewardToRecive)
		{
			pointsInfo.text = OftenUsedLockits.GetLockit(GET_REWARD);
			pointsCount.text = pointsBefore.limit + " / " + pointsBefore.limit;
			lengor.anchorMax = new UnityEngine.Vector2(1f, 1f);
		}
        else if(duels.duration > 0)
        {
            pointsInfo.text = OftenUsedLockits.GetLockit(ALREADY_GOT_REWARD);
            pointsCount.text = pointsBefore.limit + " / " + pointsBefore.limit;
            lengor.anchorMax = new UnityEngine.Vector2(1f, 1f);
        }
        else
		{
			// The {points} placeholder becomes the reward amount in bold rich-text tags, and the
			// bar width is set from GetPart.
			pointsInfo.text = OftenUsedLockits.GetLockit(POINTS_INFO).Replace("{points}", string.Format("<b>{0}</b>", msg.reward.Currencies.Get(Currency.DuelPoints)));
			pointsCount.text = pointsBefore.ToString();
			lengor.anchorMax = new UnityEngine.Vector2(pointsBefore.GetPart(), 1f);
		}
		// Only the local player's two fish get buttons and images; the opponent's fish appear only
		// as weights.
		fish1Btn.onClick.AddListener(() => _.GetSystem<FishInfoSystem>().ShowFishInfo(msg.me.course[0].id));
		_.TextureManager.SetTexture(fish1Img, _.Model.FisheryModel.GetFish(msg.me.course[0].id, true).big_img_url);
		fish2Btn.onClick.AddListener(() => _.GetSystem<FishInfoSystem>().ShowFishInfo(msg.me.course[1].id));
		_.TextureManager.SetTexture(fish2Img, _.Model.FisheryModel.GetFish(msg.me.course[1].id, true).big_img_url);
		// The button label matches the choice OnPLayAgainClick will make from rewardToRecive.
		buttonText.text = rewardToRecive ? OftenUsedLockits.GetLockit(GET_REWARD) : OftenUsedLockits.GetLockit(BUTTON_TEXT);
	}

	void InitResult(Result result)
    {
        SituationElements elements;
		// Also reached from the three context-menu test methods, so the look of each outcome can
		// be checked without a message.
		switch (result)
		{
			case Result.Draw:
				elements = drawElements;
				break;
			case Result.Lose:
				elements = loseElements;
				break;
			case Result.Win:
				elements = winElements;
				break;
			default:
				throw new System.Exception("No result!");
		}
		topRibbon.sprite = elements.ribbonSprite;
		wideRibbon.sprite = elements.wideRibbonSprite;
		// The ribbon text field holds a lockit key; the looked-up text is upper-cased.
		ribbonText.text = OftenUsedLockits.GetLockit(elements.ribbonText).ToUpper();
		leftWeightBG.color = elements.leftColor;
		rightWeightBG.color = elements.rightColor;
	}

	void Update()
	{
		// Sign follows expand, so progress rises while expanding and falls while collapsing,
		// scaled by frame time.
		float speed = expandingSpeed * UnityEngine.Time.deltaTime * (expand ? 1.0f : -1.0f);

		currentPosition = UnityEngine.Mathf.Clamp01(currentPosition + speed);

		// Clamp01 keeps progress in range; with the curve at 0.5 the height is Lerp(400, 600, 0.5)
		// = 500.
		bg.SetHeight(UnityEngine.Mathf.Lerp(NORMAL_HEIGTH, EXPANDED_HEIGTH, expandingCurve.Evaluate(currentPosition)));
	}

	public void OnPLayAgainClick()
	{
        // onBackClick runs first in both branches, before the claim request or the queue entry.
        onBackClick();
        if (rewardToRecive)
        {
            // Sends the claim with no payload; the queue is not entered in this branch, so a
            // second press is needed to play.
            _.Endpoints.Send<ResponseDTO>(BRARIMEX.MessageType.CLAIM_DUEL_REWARD, null, false, null, null, false);
        }
        else
        {
            _.GetSystem<RoomSystem>().EnterQueue(RoomSystem.RoomType.duel);
        }
	}

	public void ToggleExtending()
	{
		expand = !expand;
		// Only the arrow icon changes here; the resize itself happens over the following frames in
		// Update.
		expandingArrows.sprite = expand ? arrowsUp : arrowsDown;
	}

	[UnityEngine.ContextMenu("win")]
	void TestWin()
	{
		InitResult(Result.Win);
	}

	[UnityEngine.ContextMenu("lose")]
	void TestLose()
	{
		InitResult(Result.Lose);
	}

	[UnityEngine.ContextMenu("draw")]
	void TestDraw()
	{
		InitResult(Result.Draw);
	}

	/// <summary>
	/// Serializable so one set of sprites, a lockit key and two weight colours can be assigned per
	/// outcome in the inspector.
	/// </summary>
	[System.Serializable]
	class SituationElements
	{
		public UnityEngine.Sprite ribbonSprite;
		public UnityEngine.Sprite wideRibbonSprite;
		public string ribbonText;
		public UnityEngine.Color leftColor;
		public UnityEngine.Color rightColor;
	}
}
