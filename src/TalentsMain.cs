/*
 * Profile page that shows the player's talent paths one at a time. FillWithData stores the stats,
 * opens the page of the path marked Selected, shows the reset slot when a reset is allowed, and
 * sets the points widget. showPage clamps the index, toggles the arrows, fills the wheel with
 * TalentItems and sets up the choose button by status. buttonChooseClicked acts on the current
 * page, either opening TalentPath or confirming a choice with the server.
 */
using TalentStringExtensions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BRARIMEX;

public class TalentsMain : ProfileCategoriesPage
{
	private int page;
	private PlayerStatsDTO playerStatsDTO;

	/// <summary>
	/// Set in Awake, so it refers to the most recently awoken instance.
	/// </summary>
	public static TalentsMain Instance;

	void Awake()
	{
		Instance = this;
	}

	public override void FillWithData (string portalId, PlayerStatsDTO stats, bool buttonVisible = false, CaughtFishDTO fish = null)
	{
		// A null stats argument leaves the previous page state as it was.
		if (stats == null) return;

		playerStatsDTO = stats;

		//set page to show to the last selected talent path
		var p = 0;
		// The loop keeps the last index marked Selected. When no path is selected, p stays 0 and
		// the first page opens.
		for (int i = 0; i < playerStatsDTO.talents.all.Length; i++)
		{
			if (playerStatsDTO.talents.all[i].status.ToTalentPathStatus() == TalentPathStatus.Selected)
			{
				p = i;
			}
		}
		showPage(p);

		GetElementByName("talentResetSlot").SetActive(false);

		if (!playerStatsDTO.talents.reset.disabled)
		{
			// The reset slot is hidden above, then shown only when resets are not disabled and at
			// least one path is no longer Available.
			if (playerStatsDTO.talents.all.Any(t => t.status.ToTalentPathStatus() != TalentPathStatus.Available))
			{
				GetElementByName("talentResetSlot").SetActive(true);
				GetElementByName<TalentResetSlot>("talentResetSlot").fillWithData(playerStatsDTO.talents.reset);
			}
		}

		var fishPrefab = GetElementByName<InjectPrefab>("talentPointsAndInfo");
		fishPrefab.GetComponentFromInstance<TalentPointsAndInfo>().Init(playerStatsDTO.player.talentPoints, new Pair<ButtonIcon, System.Action>(ButtonIcon.Info, () =>
		{
			_.WindowsManager.OpenWindow<MessageSmallWindow>().Init(GetLockit("fls.talent.yourPoints"));
		}));
	}

	internal void showPage(int page = 0)
	{
		this.page = page;

		GetElementByName("leftButton").SetActive(true);
		GetElementByName("rightButton").SetActive(true);

		GetElementByName("leftButton").transform.localScale = new Vector3(1,1,1);
		GetElementByName("rightButton").transform.localScale = new Vector3(1,1,1);


		// Both checks clamp the page. With 4 paths, page 5 becomes 3 and the right arrow hides,
		// and page -1 becomes 0 and the left arrow hides. With no paths, the page becomes -1 and
		// then 0, and both arrows hide.
		if (this.page >= playerStatsDTO.talents.all.Length-1)
		{
			this.page = playerStatsDTO.talents.all.Length-1;
			GetElementByName("rightButton").SetActive(false);

		}

		if (this.page <= 0)
		{
			this.page = 0;
			GetElementByName("leftButton").SetActive(false);
		}

		// With an empty path list the method stops here, before any index into talents.all.
		if (playerStatsDTO.talents.all.Length == 0) return;

		var slots = GetElementByName("talentItemsFrame").GetComponent<SlotsWheel>();

		slots.PopulateScroll<TalentItem>((index, slot) =>
		{
			(slot as TalentItem).Init(playerStatsDTO.talents.all[this.page].talents[index]);
		}, playerStatsDTO.talents.all[this.page].talents.Length);


		GetElementByName<Text>("textLabel").text = playerStatsDTO.talents.all[this.page].name;

		// Every status-dependent widget is reset before the switch so that nothing from the
		// previously shown page carries over.
		GetElementByName("textChoose").SetActive(false);
		GetElementByName("panelPathCompleted").SetActive(false);
		GetElementByName("panelPathDisabled").SetActive(false);
		GetElementByName<Button>("btnChooseInner").enabled = false;
		GetElementByName<Image>("btnChooseInner").color = Color.white;

		var t = playerStatsDTO.talents.all[this.page];

		// Disabled only shows its panel and leaves the button disabled. Any status not listed
		// throws.
		switch (t.status.ToTalentPathStatus())
		{
			case TalentPathStatus.Completed:
			{
				GetElementByName("textChoose").SetActive(true);
				GetElementByName<Text>("textChoose").text = GetLockit("fls.talentPath.completed");
				GetElementByName("panelPathCompleted").SetActive(true);
				GetElementByName<Button>("btnChooseInner").enabled = true;
				break;
			}
			case TalentPathStatus.Available:
			{
				GetElementByName("textChoose").SetActive(true);
				GetElementByName<Text>("textChoose").text = GetLockit("fls.talentPath.choose");
				GetElementByName<Button>("btnChooseInner").enabled = true;
				break;
			}
			case TalentPathStatus.Disabled:
			{
				GetElementByName("panelPathDisabled").SetActive(true);
				break;
			}
			case TalentPathStatus.Selected:
			{
				GetElementByName("textChoose").SetActive(true);
				GetElementByName<Text>("textChoose").text = GetLockit("fls.talentPath.go");
				GetElementByName<Button>("btnChooseInner").enabled = true;

				break;
			}
		default:
			throw new System.Exception("Don't know what to do with talent path status: " + playerStatsDTO.talents.all[this.page].status.ToTalentPathStatus());
		}
	}

	public void buttonChooseClicked()
	{
		// The switch reads the stored page. Disabled has no case here and throws, but showPage
		// leaves the button disabled for that status.
		switch (playerStatsDTO.talents.all[page].status.ToTalentPathStatus())
		{
		case TalentPathStatus.Completed:
		case TalentPathStatus.Selected:

			openTalentPath(playerStatsDTO.talents.all[page]);

			break;
		case TalentPathStatus.Available:

			_.WindowsManager.OpenWindow<YesNoWindow>().Init(GetLockit("fls.talent.choose.confirmation.message"), delegate
			{
				_.WindowsManager.CloseWindow<YesNoWindow>();
				// After confirmation, the page's groupId is sent, and ProfileCategories is
				// re-initialised on the talents page with the returned stats. page is read when
				// the confirmation fires, not when the dialog opened.
				_.Endpoints.SendAndRespond<PlayerStatsDTO>(MessageType.CHOOSE_TALENT_GROUP, new object[] { playerStatsDTO.talents.all[page].groupId }, true, (stats) => {
					var summary = _.WindowsManager.GetWindow<ProfileCategories>();
					summary.init(_.GetSystem<LoginSystem>().portalId, stats, ProfileCategories.TALENTS_PAGE_TYPE);
				});
			});
			break;
		default:
			throw new System.Exception("There is no case on button clicked in this case");
		}
	}

	void openTalentPath(TalentPathDTO talentPathDTO)
	{
		_.WindowsManager.OpenWindow<TalentPath>().FillWithData(playerStatsDTO.player.talentPoints, talentPathDTO, playerStatsDTO.talents.mine, playerStatsDTO.talents.reset);
	}

	public void moveRight()
	{
		// The field is changed before showPage clamps it, so pressing right on the last page
		// leaves the page where it is.
		showPage(page += 1);
	}

	public void moveLeft()
	{
		showPage(page -= 1);
	}
}
