/*
 * Fills one row of a ranking or club list, which can show a player, a club, a club member or a
 * club applicant. Each FillWithData overload first calls Prep to turn on the panels for its row
 * kind. It then writes the name, avatar, place, score text and any buttons from the DTO it
 * receives. Player rows go through BaseFill, which hands the avatar's social profile to another
 * FillWithData overload and sets the club block and flag. The clubId field is set by every fill
 * that shows a club and is read later by openClubInfo. Init is the IScroll entry point for
 * championship rows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RankingBestFishSlot : WindowElement, IScroll<PersonInChampionshipDTO>
{
	/// <summary>
	/// Null until a fill sees a club. SetClubInfo with null keeps the previous value, so a reused
	/// row can still hold an earlier club id.
	/// </summary>
	private int? clubId;

	private void BaseFill (PlayerAvatarDTO avatar)
	{
		// The social profile is changed in place. When it has no portalId, it takes the avatar's
		// portalId and country code, so the avatar drawn from it gets an id and a country.
		if (avatar.social.portalId == null) {
			avatar.social.portalId = avatar.portalId;
			avatar.social.countryCode = avatar.countryCode;
		}

		FillWithData (avatar.social, true);

		SetClubInfo (avatar.clubInfo);

		// The flag always comes from the avatar's own country code, even when the social profile
		// already had one.
		GetElementByName<Image> ("flag").sprite = _.GetSystem<GraphicsSystem> ().GetCountryFlag (avatar.countryCode);
	}

	private void SetDisplayName (string displayName)
	{
		// A null or empty name hides the label and leaves its old text as it is.
		GetElementByName ("textPlayerName").SetActive (!String.IsNullOrEmpty (displayName));

		if (!String.IsNullOrEmpty (displayName))
			GetElementByName<Text> ("textPlayerName").text = displayName;

	}

	/// <summary>
	/// Prep runs first. A later Prep call, such as the one in the applicant or member overloads,
	/// would otherwise leave this row's panels switched on.
	/// </summary>
	internal void FillWithData (PersonDTO me, bool showSeparator, bool forcePoints = false)
	{
		Prep (OptionToShow.PLAYER);
		BaseFill (me);

		// forcePoints overrides the rank type. Weight casts the long score to int. Count writes
		// the bare number with no unit. Any other type leaves the score text unchanged.
		if (forcePoints) {
			SetPoints (me.score);
		} else {
			switch (me._Type) {
			case PersonDTO.RankType.Weight:
				SetWeight ((int)me.score);
				break;
			case PersonDTO.RankType.Points:
				SetPoints (me.score);
				break;
			case PersonDTO.RankType.Count:
				GetElementByName<Text> ("playerTextWeight").text = me.score.ToString ();
				break;
			}
		}

		SetPlace (me.place.ToString ());

		// Passing true does nothing, so a hidden separator stays hidden (see ShowSeparator).
		ShowSeparator (showSeparator);
	}

	internal void FillWithData (PersonDTO me, bool showSeparator, EventRewardDTO reward, bool forcePoints = false)
	{
		FillWithData (me, showSeparator, forcePoints);
		// The popup receives the place, score and reward captured at fill time.
		SetRewardButton (me.place, me.score, reward);
	}

	private void SetRewardButton (int place, long points, EventRewardDTO reward)
	{
		GetElementByName ("rewardButton").SetActive (true);
		GetElementByName<InjectPrefab> ("rewardButton").GetComponentFromInstance<SmallButton>().Init (ButtonIcon.Badge, delegate {
			_.WindowsManager.OpenWindow<DonateEventRewardPopUp> ().Init (place, points, reward);
		});
	}

	private void SetPlace (string place)
	{
		// A null or empty place hides the whole place element.
		GetElementByName ("place").SetActive (!String.IsNullOrEmpty (place));

		var placeImg = GetElementByName<Image> ("place");
		// The ribbon sprite is set but the image stays disabled here. Only the RankingClubInfoDTO
		// overload enables it again.
		placeImg.enabled = false;
		placeImg.sprite = _.GetSystem<GraphicsSystem> ().GetRankingRibbon (place);

		GetElementByName<Text> ("textPlace").text = place;

		try {
			// The number is shown only when it parses above zero. For example, "0" hides it and
			// "3" shows it. Null skips int.Parse, and non-numeric text is rethrown with the value
			// in the message.
			GetElementByName ("textPlace").SetActive (!String.IsNullOrEmpty (place) && int.Parse (place) > 0);
		} catch (FormatException e) {
			throw new Exception ("Wrong place (" + place + "). Can not convert it to value. " + e.Message);
		}
	}

	private void SetPoints (long points)
	{
		// For example, 120 gives "120 " followed by the localized "pkt" text.
		GetElementByName<Text> ("playerTextWeight").text = points + " " + GetLockit ("pkt");
	}

	private void SetWeight (int weight)
	{
		GetElementByName<Text> ("playerTextWeight").text = "" + WeightUtil.GetWeightStringWithMinDigits (weight);
		// A weight of zero or below hides the text. The ProfileDTO overload relies on this by
		// passing 0.
		GetElementByName ("playerTextWeight").SetActive (weight > 0);
	}

	private void SetClubInfo (ClubInfoDTO clubInfo)
	{
		// A null club hides the block and returns before clubId is touched.
		GetElementByName ("clubInfo").SetActive (clubInfo != null);

		if (clubInfo == null)
			return;

		_.TextureManager.SetTexture (GetElementByName<Image> ("clubImage"), clubInfo.symbol.url);
		GetElementByName<Text> ("clubName").text = clubInfo.name;
		this.clubId = clubInfo.id;
	}

	private void SetClubAvatar (GameObject avatarSlot, int id)
	{
		// The button on the slot is reused if it exists and added if not. Clearing its listeners
		// makes a recycled row open only the latest club.
		Button btn = avatarSlot.GetComponent<Button>() ?? avatarSlot.AddComponent<Button>();

		btn.onClick.RemoveAllListeners ();
		btn.onClick.AddListener (delegate {
			_.GetSystem<ClubSystem> ().OpenClubWindow (new ClubWindowOpenContextOther (id));
		});
		btn.transition = Selectable.Transition.ColorTint;
	}

	private enum OptionToShow
	{
		PLAYER,
		CLUB,
		CLUB_MEMBER,
		CLUB_APPLICANT
	}

	private void Prep (OptionToShow option)
	{
		// Exactly one of the four panels is active at a time. Prestige shows for clubs and
		// members, and the player name shows for every kind except a club.
		GetElementByName ("player").SetActive (option == OptionToShow.PLAYER);
		GetElementByName ("club").SetActive (option == OptionToShow.CLUB);
		GetElementByName ("clubMember").SetActive (option == OptionToShow.CLUB_MEMBER);
		GetElementByName ("clubApplication").SetActive (option == OptionToShow.CLUB_APPLICANT);

		GetElementByName ("prestigePointsText").SetActive (option == OptionToShow.CLUB || option == OptionToShow.CLUB_MEMBER);
		GetElementByName ("textPlayerName").SetActive (option == OptionToShow.PLAYER
		|| option == OptionToShow.CLUB_MEMBER
		|| option == OptionToShow.CLUB_APPLICANT);
		GetElementByName ("prestigePointsIcon").SetActive (option == OptionToShow.CLUB || option == OptionToShow.CLUB_MEMBER);
	}

	internal void FillWithData (ClubApplicant clubApplicant, Func<string,bool> accept, Func<string,bool> reject)
	{
		Prep (OptionToShow.CLUB_APPLICANT);

		// Listeners are cleared before adding, so a reused row never fires the callbacks of an
		// earlier applicant. The bool the callbacks return is ignored.
		GetElementByName<Button> ("acceptButton").onClick.RemoveAllListeners ();
		GetElementByName<Button> ("acceptButton").onClick.AddListener (delegate {
			accept (clubApplicant.avatar.portalId);
		});

		GetElementByName<Button> ("rejectButton").onClick.RemoveAllListeners ();
		GetElementByName<Button> ("rejectButton").onClick.AddListener (delegate {
			reject (clubApplicant.avatar.portalId);
		});

		FillWithData (clubApplicant.avatar.social, true);

		// The issued value is divided by 60 with integer division before it fills {minutes}. For
		// example, 150 becomes 2.
		GetElementByName<Text> ("whenAppliedText").text = GetLockit ("fls.time.format.description.minutes_ago").Replace ("{minutes}", 
			"" + (clubApplicant.application.issued / 60));
		
	}

	internal void FillWithData (ClubMemberDTO member, ClubMemberDTO context, Func<int,string,bool> removeFromClubAction, int index)
	{
		Prep (OptionToShow.CLUB_MEMBER);
		this.clubId = member.clubInfo.id;

		GetElementByName<Text> ("textPlayerName").text = member.portalId;

		GetElementByName<Text> ("receivedGiftsText").text = "" + member.gifts.received;
		GetElementByName<Text> ("sentGiftsText").text = "" + member.gifts.sent;
		GetElementByName<Text> ("prestigePointsText").text = "" + member.points;

		// The place comes from the zero-based list index, so index 0 shows 1.
		SetPlace ((index + 1).ToString ());

		GetElementByName<Text> ("memberTypeText").text = GetLockit (member.getType ().nameId);
		GetElementByName ("memberType").SetActive (member.getType ().showBadgeWithType);

		// The remove button shows only when there is a viewing member, that member's type may
		// remove others, and it is not this same member.
		GetElementByName ("removeButton").SetActive (context != null
		&& context.getType ().canRemoveOthers 
		&& context != member);

		GetElementByName<Text> ("removeButtonText").text = GetLockit ("friendRemovalConfirmationPopupTitle");
		GetElementByName<Button> ("removeButton").onClick.RemoveAllListeners ();
		GetElementByName<Button> ("removeButton").onClick.AddListener (delegate {
			removeFromClubAction (member.clubInfo.id, member.portalId);
		});

		// The social fill runs last and draws the member's avatar.
		FillWithData (member.social, true);
	}

	internal void FillWithData (BestFishDTO bestFishDTO, int place)
	{
		Prep (OptionToShow.PLAYER);
		this.BaseFill (bestFishDTO);
		SetWeight (bestFishDTO.weight);

		SetPlace ("" + place);

		// The old fish view is removed first, so a reused row does not stack fish views.
		GetElementByName ("fishPanel").RemoveChildren ();
		GetElementByName ("fishPanel").AddSubWindow<ShowMeAFish> ().Init (bestFishDTO.bestFish, true);
	}

	internal void FillWithData (ClubFrontDTO club)
	{
		Prep (OptionToShow.CLUB);
		this.clubId = club.id;

		// Null hides the place element.
		SetPlace (null);

		var clubSymbols = _.InitialData.club.symbols;

		var clotPanel = GetElementByName ("panelAvatarSlot");
		
		GetElementByName<Text> ("prestigePointsText").text = club.prestige + " " + GetLockit ("pkt");
		GetElementByName<Text> ("textClubName").text = club.name;
		// The symbol is looked up by id in the initial data. First throws
		// InvalidOperationException if no symbol matches.
		_.TextureManager.SetTexture (clotPanel, clubSymbols.First (t => t.id == club.symbol).url);

		GetElementByName ("trophiesButton").SetActive (false);
		GetElementByName ("panelSepartor").SetActive (false);
	}

	internal void FillWithData (RankingClubInfoDTO club, RewardDTO[] rewards)
	{
		Prep (OptionToShow.CLUB);

		this.clubId = club.id;

		SetPlace (club.place + "");

		// Whether trophies exist is judged only by the first reward's showables.
		var hasTrophies = rewards != null && rewards.Length > 0 && rewards [0].GetShowables ().Count > 0;

		// The ribbon that SetPlace disabled is enabled again and placed at x = 29.
		GetElementByName<Image> ("place").enabled = true;
		GetElementByName<RectTransform> ("place").anchoredPosition = new Vector2 (29, 0);

		GetElementByName<Text> ("prestigePointsText").text = club.score + " " + GetLockit ("pkt");
		GetElementByName<Text> ("textClubName").text = club.name;

		var clotPanel = GetElementByName ("panelAvatarSlot");
		_.TextureManager.SetTexture (clotPanel,club.symbol.url);

		GetElementByName ("trophiesButton").SetActive (hasTrophies);
		GetElementByName<InjectPrefab> ("trophiesButton")
		      .GetComponentFromInstance<SmallButton>()
		      .Init (ButtonIcon.Badge, (delegate {
			if (rewards != null && rewards.Length > 0)
				_.WindowsManager.OpenWindow<Prizes> ().Init (rewards);
		}));

		SetClubAvatar (clotPanel, club.id);
	}

	/// <summary>
	/// This overload does not call Prep, so the panels stay as the caller set them. The weight
	/// string is written exactly as given.
	/// </summary>
	public void FillWithData (string avatarUrl, int level, string countryCode, string portalId, string displayName, string weight, bool hideSeparator, string place)
	{
		_.GetSystem<WindowSystem> ().AddAvatar<AvatarWindow> (GetElementByName ("panelAvatarSlot"), avatarUrl, level, countryCode, portalId);
		SetDisplayName (displayName);
		SetPlace (place);
		GetElementByName<Text> ("playerTextWeight").text = weight;
		ShowSeparator (!hideSeparator);
	}

	private void ShowSeparator (bool enable)
	{
		// Only hiding is done: the separator and the background image are switched off, and
		// nothing switches them back on.
		if (!enable) {
			GetElementByName ("panelSepartor").SetActive (false);
			GetElementByName<Image> ("bg").enabled = false;
		}
	}

	internal void FillWithData (ProfileDTO player)
	{
		// Only the club block is set. The place is hidden and SetWeight(0) hides the weight. No
		// avatar or name is drawn.
		Prep (OptionToShow.PLAYER);
		SetClubInfo (player.clubInfo);
		SetPlace (null);
		SetWeight (0);

	}

	public void FillWithData (FriendDTO friendDTO, int index)
	{
		Prep (OptionToShow.PLAYER);
		BaseFill (friendDTO);
		// The index is zero-based and shown plus one.
		SetPlace ((index + 1).ToString ());
		SetPoints (friendDTO.pointsEarned);
	}

	public void FillWithData (LevelRankPlayerDTO he)
	{
		Prep (OptionToShow.PLAYER);
		BaseFill (he);
		SetPlace (he.place.ToString ());
		SetWeight (he.weight);
		// The ribbon is switched on, and tournament points are written to a separate label next to
		// the weight.
		GetElementByName ("ribbon").SetActive (true);

		GetElementByName<Text> ("tournamentPoints").text = he.points + " " + GetLockit ("pkt");
	}

	internal void FillWithData (SocialPlayerProfile me, bool clickable = true)
	{
		// Old avatar children are destroyed before a new one is added, so repeated fills do not
		// stack avatars.
		foreach (Transform child in GetElementByName("panelAvatarSlot").transform) {
			Destroy(child.gameObject);
		}
		_.GetSystem<WindowSystem> ().AddAvatar<AvatarWindow> (GetElementByName ("panelAvatarSlot"),me.getPhotoURL (), me.level, me.countryCode, me.portalId, clickable:clickable);
		SetDisplayName (me.getName ());
	}

	internal void FillWithData (PersonInAlbumRankDTO me, bool hideSeparator = false)
	{
		Prep (OptionToShow.PLAYER);
		BaseFill (me);
		this.SetPlace (me.place.ToString ());
		// The score uses the talent-points label rather than "pkt".
		GetElementByName<Text> ("playerTextWeight").text = "" + me.points + " " + GetLockit ("fls.talent.pts");

		if (hideSeparator) {
			GetElementByName ("panelSepartor").SetActive (false);
			GetElementByName<Image> ("bg").enabled = false;
		}
	}

	#region IScroll implementation

	public void Init (PersonInChampionshipDTO person, 
	                  object[] args = null, 
	                  System.Action callback = null)
	{
		Prep (OptionToShow.PLAYER);
		int pointInt;
		// A weight that is not numeric shows as 0. The level, however, uses int.Parse and throws
		// on non-numeric text.
		var points = WeightUtil.GetWeightString (int.TryParse (person.weight, out pointInt) ? pointInt : 0);
		FillWithData (person.avatarUrl, int.Parse (person.level),
		              person.countryCode, person.portalId, person.displayName, 
		              points, args == null ? false : !(bool)args [0], person.place);
		SetClubInfo (person.clubInfo);
	}

	internal void FillWithData (PersonInTournamentDTO person)
	{
		Prep (OptionToShow.PLAYER);
		// The club block is set before the shared fill. The weight column then receives the points
		// with a "pkt" suffix.
		SetClubInfo (person.clubInfo);
		FillWithData (person.getPhotoURL (),
		              person.level,
		              person.countryCode,
		              person.getId (),
		              person.getName (),
		              (person.points + " " + GetLockit("pkt")),
		              hideSeparator: false,
		              place: person.place.ToString ());
		var t = GetText ("textPoints");
		t.gameObject.SetActive (true);
		// The weight is parsed as a double for the textPoints label. Non-numeric text throws
		// FormatException.
		t.text = "" + WeightUtil.GetWeightString (Double.Parse (person.weight));
	}

	#endregion

	public void openClubInfo()
	{
		// Does nothing until a fill has set clubId.
		if (clubId.HasValue)
			_.GetSystem<ClubSystem> ().OpenClubWindow (new ClubWindowOpenContextOther((int)clubId));		
	}
}
