/*
 * Shows the quests of one category one page at a time. fillWithData loads the quests and sets up a
 * TabsPanel that tracks the current page. Each page's QuestDescription is created the first time
 * its page is shown and cached after that. Swipes go to the current quest page first, and arrow
 * clicks change the page directly.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class QuestsCategory : WindowElement
{
	List<QuestItem> quests;
	TabsPanel tabsPanel;
	List<QuestDescription> pages;

	public void fillWithData(string categoryId)
	{
		quests = Model.QuestsModel.getQuestsInCategory(categoryId);

		int numberOfQuestsInCategory = quests.Count;

		// With no quests, the header is hidden and textNoQuests stays visible.
		if (numberOfQuestsInCategory == 0)
		{
			GetElementByName("panelTop").SetActive(false);
			GetElementByName("panelSepartorUp").SetActive(false);
		}
		else
		{
			GetElementByName("textNoQuests").SetActive(false);
			if (numberOfQuestsInCategory == 1)
			{
				GetElementByName("btnArrowLeft").SetActive(false);
				GetElementByName("btnArrowRight").SetActive(false);
			}

			// One null placeholder per quest, so showPage can index the list and create each page
			// on first use.
			pages = new List<QuestDescription>();
			for (int i = 0; i < numberOfQuestsInCategory; i++)
				pages.Add(null);

			// A refill keeps the page that was open; for example, a player on page 2 stays on page
			// 2.
			int savedCurrentPage = 0;
			if (tabsPanel != null)
			{
				savedCurrentPage = tabsPanel.currentPage;
			}
			tabsPanel = new TabsPanel();
			tabsPanel.numberOfTabs = numberOfQuestsInCategory;
			// Subscribed before currentPage is assigned, so an assignment that raises the event
			// shows the page.
			tabsPanel.OnCurrentPageChanged += showPage;
			tabsPanel.currentPage = savedCurrentPage;
		}
	}

	public void updateCurrent()
	{
		if (pages != null && pages.Count > 0)
			pages[tabsPanel.currentPage].updateCurrent();
	}

	public void onRightSwipe()
	{
		QuestDescription qd = pages[tabsPanel.currentPage];
		// The quest page gets the swipe first, and the category turns the page only when the quest
		// page returns false.
		if (!qd.onRightClicked())
			onRightClicked();
	}
	
	public void onLeftSwipe()
	{
		QuestDescription qd = pages[tabsPanel.currentPage];
		if (!qd.onLeftClicked())
			onLeftClicked();
	}

	public void onRightClicked()
	{
		tabsPanel.currentPage = tabsPanel.currentPage + 1;
	}
	
	public void onLeftClicked()
	{
		tabsPanel.currentPage = tabsPanel.currentPage - 1;
	}

	void showPage()
	{
		// All cached pages are hidden first, so only the current one is visible.
		GetElementByName("panelQuest").HideChildren();

		QuestItem q = quests[tabsPanel.currentPage];

		if (pages[tabsPanel.currentPage] == null)
		{
			pages[tabsPanel.currentPage] = GetElementByName("panelQuest").AddSubWindow<QuestDescription>();
			pages[tabsPanel.currentPage].fillWithData(q);
		}
		else
		{
			pages[tabsPanel.currentPage].gameObject.SetActive(true);
		}
		GetElementByName<UnityEngine.UI.Text>("textQuestName").text = q.questData.name;
	}
}
