using System.Collections.Generic;

/// <summary>
/// Quest window with one page per category, paged with arrows, skipping categories the player can't
/// use.
/// </summary>
public class Quests : WindowComponent
{

	List<string> questCategories;
	TabsPanel tabsPanel;
	List<QuestsCategory> pages;
	int lastpage;

	public void fillWithData()
	{
		questCategories = new List<string>();

		// The tutorial tab exists only while tutorial quests remain; the list is also handed to
		// the quest system.
		var tutQuests = Model.QuestsModel.getQuestsInCategory("tutorial");
		GetSystem<QuestsSystem>().tutorialQuests = tutQuests;
		if (tutQuests.Count > 0)
		{
			questCategories.Add("tutorial");
		}
		questCategories.Add("normal");
		questCategories.Add("talent");
		questCategories.Add("club");

		// Below level 13 without a club, every tab but the tutorial is skipped, so the arrows
		// would lead nowhere.
		if (questCategories.Count == 1 ||
			Model.Profile.level < 13 && Model.Profile.clubInfo == null)
		{
			GetElementByName("btnArrowLeft").SetActive(false);
			GetElementByName("btnArrowRight").SetActive(false);
		}

		// Pages are built lazily on first view; null marks a page not yet created.
		pages = new List<QuestsCategory>();
		for (int i = 0; i < questCategories.Count; i++) {
			pages.Add(null);
		}

		tabsPanel = new TabsPanel();
		tabsPanel.numberOfTabs = questCategories.Count;
		tabsPanel.OnCurrentPageChanged += showPage;
		// Setting the page fires showPage, so the handler must be attached before this line.
		tabsPanel.currentPage = 0;

		GetSystem<QuestsSystem>().onQuestWndOpen();
	}

	public void updateCurrent()
	{
		pages[tabsPanel.currentPage].updateCurrent();
	}

	public void onRightClicked()
	{
		tabsPanel.currentPage ++;
		// Skips unusable categories; there is no bounds check, so an index past the list throws.
		while ((questCategories[tabsPanel.currentPage] == "tutorial" &&
			Model.QuestsModel.getQuestsInCategory(questCategories[tabsPanel.currentPage]).Count == 0) ||
			(questCategories[tabsPanel.currentPage] == "club" && Model.Profile.clubInfo == null) || 
			((questCategories[tabsPanel.currentPage] == "normal" || questCategories[tabsPanel.currentPage] == "talent") && Model.Profile.level < 13))
		{
			tabsPanel.currentPage ++;
		}
		lastpage = tabsPanel.currentPage;
	}

	public void setLastPage()
	{
		tabsPanel.currentPage = lastpage;
	}

	public void onLeftClicked()
	{
		tabsPanel.currentPage --;
		while ((questCategories[tabsPanel.currentPage] == "tutorial" &&
			Model.QuestsModel.getQuestsInCategory(questCategories[tabsPanel.currentPage]).Count == 0) ||
			(questCategories[tabsPanel.currentPage] == "club" && Model.Profile.clubInfo == null) ||
			((questCategories[tabsPanel.currentPage] == "normal" || questCategories[tabsPanel.currentPage] == "talent") && Model.Profile.level < 13))
		{
			tabsPanel.currentPage --;
		}
		lastpage = tabsPanel.currentPage;
	}

	/// <summary>
	/// Hides every page, then shows or creates the current one, keeping built pages for reuse.
	/// </summary>
	void showPage()
	{
		GetElementByName("panelQuestCategory").HideChildren();

		if (pages[tabsPanel.currentPage] == null)
		{
			pages[tabsPanel.currentPage] = GetElementByName("panelQuestCategory").AddSubWindow<QuestsCategory>();
			pages[tabsPanel.currentPage].fillWithData(questCategories[tabsPanel.currentPage]);
		}
		else
		{
			pages[tabsPanel.currentPage].gameObject.SetActive(true);
		}

		GetElementByName<UnityEngine.UI.Text>("textCategory").text = GetLockit("str.fls.quests.tab." + questCategories[tabsPanel.currentPage]);
	}
}
