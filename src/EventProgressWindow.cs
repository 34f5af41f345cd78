/*
 * Shows event progress full-screen: a row of flip cards, one per reward, above a bar that carries
 * a marker for each typed reward and a fill for the player's points. Init finds the reached level,
 * builds the cards and markers, and opens on the card after the reached one. A slide flips the
 * current card to its back, moves the index, shifts both target offsets and replaces the front
 * prize window. Update then eases the row and bar toward their targets until arrival, which ends
 * the animation and shows the next goal's cloud and the arrows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EventProgressWindow : WindowComponent
{
	/// <summary>
	/// These three are looked up in Init, which must run before Update or any slide.
	/// </summary>
	RectTransform Slider;
	RectTransform Bar;
	RectTransform Progress;
	public float Speed = 3;
	public AnimationCurve SlideAnimCurve = AnimationCurve.Linear(0, 1, 1, 0);

	const float CARD_WIDTH = 400;
	const float BAR_SEGMENT_WIDTH = 220; // bar points is ~80 px

	EventRewardDTO[] Rewards;

	/// <summary>
	/// Target x positions of the card row and the bar; each slide moves them by one CARD_WIDTH and
	/// one BAR_SEGMENT_WIDTH.
	/// </summary>
	float TargetCardsOffset;
	float TargetBarOffset;

	int currentCard;
	/// <summary>
	/// The setter clamps to a valid index into Rewards, so the += in onSlide cannot step past
	/// either end.
	/// </summary>
	private int CurrentCard {
		get { return currentCard; }
		set { currentCard = Mathf.Clamp(value, 0, Rewards.Length - 1); }
	}
	/// <summary>
	/// CurrentProgressLevel is -1 when no reward has been reached.
	/// </summary>
	private bool isMax {
		get { return CurrentProgressLevel >= Rewards.Length - 1; }
	}

	List<Animator> ReversesAnimators;
	List<EventPrizePoint> BarPoints;

	EventProgressPrizeWindow PrizeWnd;
	GameObject ToDestroy;

	int CurrentProgressLevel;
	bool IsAnimating;

	int MyPoints;
	void Update()
	{
		if (IsAnimating)
		{
			// The 10 px shift matches the start position that Init sets.
			moveTowardsTarget(Slider, TargetCardsOffset - 10, CARD_WIDTH);
			moveTowardsTarget(Bar, TargetBarOffset, BAR_SEGMENT_WIDTH);
		}
	}

	/// <summary>
	/// Scans from the last reward down and keeps the highest index whose goal is at most MyPoints,
	/// or -1 if there is none. For example, goals 100, 250 and 500 with 300 points give level 1.
	/// </summary>
	void setUpCurrentProgressLevel(EventRewardDTO[] rewards)
	{
		CurrentProgressLevel = -1;
		for (int i = rewards.Length-1; i >= 0; i--)
		{
			if (rewards[i].goal <= MyPoints) {
				CurrentProgressLevel = i;
				break;
			}
		}
	}

	/// <summary>
	/// In the example above, 500 − 300 = 200 points remain.
	/// </summary>
	int remainingPoints() {
		if (isMax) {
			return 0;
		}
		return Rewards[CurrentProgressLevel+1].goal - MyPoints;
	}

	/// <summary>
	/// With the default curve, which falls linearly from 1 to 0, the curve value equals diffAbs /
	/// elWidth. The step is then deltaTime × Speed × diffAbs, so the motion slows as it nears the
	/// target.
	/// </summary>
	void moveTowardsTarget(RectTransform element, float targetOffset, float elWidth)
	{
		Vector2 curPos = element.anchoredPosition;
		float diff = targetOffset - curPos.x;
		float diffAbs = Mathf.Abs(diff);
		if (diffAbs < 0.001f)
		{
			// To avoid situations, when just one arrow is swiped on the front panel
			// because the other one was still swiping card while this animation has finished
			// (it could happen only when the other is about to be swiped - when the diff is too small)
			SetCurrentCloudsAndArrows();
			IsAnimating = false;
			return;
		}
		// The step is scaled by the curve at the share of one width already covered. With Speed 3,
		// a 400 px card, a curve value of 1 and 16 ms per frame, the step is about 19 px.
		float speedDist = Time.deltaTime * Speed * elWidth * SlideAnimCurve.Evaluate(1 - diffAbs / elWidth);
		// Clamping stops overshoot: with diff −5 and speedDist 19, the element moves exactly −5.
		float clampedDiff = Mathf.Clamp(diff, -speedDist, speedDist);
		element.anchoredPosition = new Vector2(curPos.x + clampedDiff, curPos.y);
	}

	/// <summary>
	/// dir is +1 for the next card and −1 for the previous one, and limit is the index where that
	/// direction stops; onLeftSlide passes +1 and the last index, and onRightSlide passes −1 and 0.
	/// Input during an animation is dropped.
	/// </summary>
	void onSlide(int dir, int limit)
	{
		if (IsAnimating || CurrentCard == limit)
		{
			return;
		}
		HideAllClouds();
		IsAnimating = true;

		// The old card's trigger has to fire before CurrentCard changes, and the new card's
		// trigger after.
		ReversesAnimators[CurrentCard].SetTrigger("front2rev");
		CurrentCard += dir;
		ReversesAnimators[CurrentCard].SetTrigger("rev2front");

		// The offsets move opposite to dir: going to the next card shifts the row 400 px and the
		// bar 220 px to the left.
		TargetCardsOffset -= dir * CARD_WIDTH;
		TargetBarOffset -= dir * BAR_SEGMENT_WIDTH;

		AddFrontCard();
	}

	/// <summary>
	/// Hiding sets alpha 0 at once on both arrows of every card. Showing adds a new Changer
	/// component, and the value it passes to the callback becomes that alpha.
	/// </summary>
	void ShowArrows(bool show = true)
	{
		if (!show)
		{
			Color transparent = new Color(1, 1, 1, 0.0f);
			foreach (Animator anim in ReversesAnimators)
			{
				anim.gameObject.GetElementByName<Image>("arrowRight").color = transparent;
				anim.gameObject.GetElementByName<Image>("arrowLeft").color = transparent;
			}
		}
		else
		{
			gameObject.AddComponent<Changer>().Change(0.0f, 0.5f, 2.0f, (actual) =>
			{
				foreach (Animator anim in ReversesAnimators)
				{
					Color hold = new Color(1, 1, 1, actual);
					anim.gameObject.GetElementByName<Image>("arrowRight").color = hold; ;
					anim.gameObject.GetElementByName<Image>("arrowLeft").color = hold;
				}
			});
		}
	}

	public void onLeftSlide()
	{
		onSlide(1, Rewards.Length - 1);
	}

	public void onRightSlide()
	{
		onSlide(-1, 0);
	}

	void SetupCard(int index)
	{
		// Cards are anchored at the top left and spaced one CARD_WIDTH apart: index 0 sits at x
		// 310 and index 1 at x 710.
		EventProgressPrizeReverse card = Slider.gameObject.AddSubWindow<EventProgressPrizeReverse>();
		card.setIndex(index);
		card.onChangeCard += new Action<int> (onReverseClick);
		card.onSwipeCard += new Action<int> (ChangeCard);
		RectTransform cardTransform = card.transform as RectTransform;
		cardTransform.anchorMax = cardTransform.anchorMin = new Vector2(0, 1);
		cardTransform.SetWidth(CARD_WIDTH);
		cardTransform.SetHeight(720);
		cardTransform.anchoredPosition = new Vector2(CARD_WIDTH * (index + 1) - 90, 0);
		ReversesAnimators.Add(card.GetComponent<Animator>());
	}

	public void Init(EventRewardDTO[] rewards, int myPoints, string title)
	{
		GetElementByName<InjectPrefab>("fullscreen").GetComponentFromInstance<FullscreenWindow>().Init(title, this, false);
		MyPoints = myPoints;
		Rewards = rewards;
		setUpCurrentProgressLevel(rewards);

		ReversesAnimators = new List<Animator>();
		Slider = GetElementByName<RectTransform>("swipe");
		Bar = GetElementByName<RectTransform>("bar");
		Progress = GetElementByName<RectTransform>("progress");

		GetText("textYourScoreTitle").text = GetLockit("fls.popup.rank.yourScore") + ": " + myPoints + GetLockit("pkt");
		GetText("textYourScoreDesc").text = isMax ? GetLockit("mobile.maxProgressLevel") : GetLockit("mobile.nextProgressLevel").Replace("{value}", remainingPoints().ToString());

		Slider.SetWidth(CARD_WIDTH * rewards.Length);
		// With three rewards the bar is 220 × 4 − 70 = 810 px wide.
		Bar.SetWidth(BAR_SEGMENT_WIDTH * (rewards.Length + 1) - 70);

		for (int i = 0; i < rewards.Length; i++)
		{
			SetupCard(i);
		}
		FillBar(rewards);

		// Opens on the first reward not yet reached, and the setter keeps it on the last card at
		// max level. With level 1 of three rewards this is card 2, giving offsets −800 and −440.
		CurrentCard = CurrentProgressLevel + 1;
		TargetCardsOffset = -1 * 400 * (CurrentCard);
		TargetBarOffset = -1 * 220 * (CurrentCard);

		Slider.anchoredPosition = new Vector2(TargetCardsOffset - 10, Slider.anchoredPosition.y);
		Bar.anchoredPosition = new Vector2(TargetBarOffset, Bar.anchoredPosition.y);

		SetProgressBar();
		AddFrontCard();
		ReversesAnimators[CurrentCard].SetTrigger("rev2front");
		SetCurrentCloudsAndArrows();
		GetElementByName<ScrollRect>("swipeItems").horizontalNormalizedPosition = 0;
	}

	/// <summary>
	/// A back card to the right of the current one moves forward: ChangeCard(−1) leads to
	/// onLeftSlide, which slides with dir +1.
	/// </summary>
	void onReverseClick(int index)
	{
		ChangeCard(index > CurrentCard ? -1 : 1);
	}

	void ChangeCard(int dir)
	{
		if (dir == -1)
		{
			onLeftSlide();
		}
		else
		{
			onRightSlide();
		}
	}

	/// <summary>
	/// The fill width is one segment per reached level plus the share of the next segment already
	/// covered. For goals 100, 250 and 500 with 300 points: 2 × 220 + (300 − 250) / (500 − 250) ×
	/// 220 = 484, set as 564 after adding 80. At max level the start and end goals are equal, so no
	/// share is added.
	/// </summary>
	void SetProgressBar()
	{
		float pointWidth = (CurrentProgressLevel + 1) * BAR_SEGMENT_WIDTH;
		Debug.Log("Logu Logu CurrentProgressLevel: " + CurrentProgressLevel);
		if (CurrentProgressLevel < Rewards.Length)
		{
			// With no level reached, the share is measured from 0 to the first goal.
			int startPoint = CurrentProgressLevel == -1 ? 0 : Rewards[CurrentProgressLevel].goal;
			int endPoint = Rewards[isMax ? CurrentProgressLevel : CurrentProgressLevel + 1].goal;
			if (endPoint != startPoint)
			{
				pointWidth += ((float)(MyPoints - startPoint) / (endPoint - startPoint)) * BAR_SEGMENT_WIDTH;
			}
		}

		Progress.SetWidth(pointWidth + 80);
	}

	void HideAllClouds()
	{
		foreach (EventPrizePoint point in BarPoints)
		{
			if (point != null)
			{
				point.CloudVisible(false);
			}
		}
		ShowArrows(false);
	}

	void SetCurrentCloudsAndArrows() {
		// Shows the goal of the next reward in the cloud. BarPoints lines up with Rewards, with no
		// point for a reward that has no type.
		if (CurrentCard < BarPoints.Count - 1) {
			ShowBarCloud(CurrentCard + 1);
		}
		ShowArrows();
	}

	void ShowBarCloud(int ix)
	{
		if (BarPoints[ix] != null)
		{
			BarPoints[ix].CloudText(Rewards[ix].goal.ToString() + GetLockit("pkt"));
		}
	}

	/// <summary>
	/// The previous front window is kept in ToDestroy and destroyed on the next call, so at most
	/// two front windows exist at once. The shown level counts from 1.
	/// </summary>
	void AddFrontCard()
	{
		if (ToDestroy != null)
		{
			GameObject.Destroy(ToDestroy);
			ToDestroy = null;
		}
		if (PrizeWnd != null)
		{
			ToDestroy = PrizeWnd.gameObject;
		}
		PrizeWnd = ReversesAnimators[CurrentCard].GetComponent<EventProgressPrizeReverse>().AddFrontCard();
		PrizeWnd.Fill(CurrentCard + 1, Rewards[CurrentCard], false);
	}

	void FillBar(EventRewardDTO[] points)
	{
		BarPoints = new List<EventPrizePoint>();
		float halfHeight = (Bar.transform as RectTransform).GetHeight() / 2;
		for (int i = 0; i < points.Length; i++)
		{
			if (points[i].type == null)
			{
				BarPoints.Add(null);
			}
			else
			{
				EventPrizePoint point = Bar.gameObject.AddSubWindow<EventPrizePoint>();
				point.Init(points[i]);
				RectTransform pointTransform = point.transform as RectTransform;
				// Markers sit one segment apart after an 80 px offset, so the first is at x 300.
				pointTransform.anchoredPosition = new Vector2(BAR_SEGMENT_WIDTH * (i + 1) + 80, -halfHeight + 14);
				pointTransform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
				BarPoints.Add(point.GetComponent<EventPrizePoint>());
			}
		}
	}
}
