/*
 * A base class for windows that show one of several sub-pages, with left and right arrows.
 * Subclasses supply the pages and the title. init builds a TabsPanel sized to the page count and
 * subscribes to its page change. SetPage then updates the arrows, clears the container and lets
 * the chosen page fill it. A BaseSubPage pairs a localisation key with a callback that fills the
 * container.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public abstract class TabWindow : WindowComponent {

	TabsPanel TabsPanel;
	List<BaseSubPage> SubPages;

	///---------------------------------------------------------------//

	protected abstract List<BaseSubPage> FillSubPages();

	protected abstract string GetTitle();

	/// <summary>
	/// The handler is attached before currentPage is assigned. Any change notification raised by
	/// that assignment therefore already reaches OnCurrentPageChanged.
	/// </summary>
	public void init(int currentPage = 0)
	{
		SubPages = FillSubPages();
		GetElementByName<Text>("textClubName").text = GetTitle();

		// init tabs
		TabsPanel = new TabsPanel()
		{
			numberOfTabs = SubPages.Count,
		};

		TabsPanel.OnCurrentPageChanged += this.OnCurrentPageChanged;
		TabsPanel.currentPage = currentPage;
	}

	///---------------------------------------------------------------//

	void updateTabArrows()
	{
		// The arrows show only where a neighbouring page exists. With 3 pages on page 2, the right
		// arrow hides and the left one shows.
		GetElementByName("btnArrowPagesRight").SetActive(TabsPanel.currentPage < SubPages.Count - 1);
		GetElementByName("btnArrowPagesLeft").SetActive(TabsPanel.currentPage > 0);
	}

	///--------[Handling click]--------//

	// single tab (list like "Friends") clicked
	public void OnCurrentPageChanged()
	{
		SetPage(TabsPanel.currentPage);
	}

	// right arrow clicked (to other single tab)
	public void onRightClick()
	{
		// Only the TabsPanel index is changed here. The redraw depends on TabsPanel calling
		// OnCurrentPageChanged.
		TabsPanel.currentPage++;
	}

	// left arrow clicked (to other single tab)
	public void onLeftClick()
	{
		TabsPanel.currentPage--;
	}

	///--------[set page]--------//

	public GameObject GetSubWindowContainer()
	{
		return GetElementByName("container");
	}

	void SetPage(int pageIndex)
	{
		updateTabArrows();

		// The old page content is removed before the new page's onEnable adds its own into the
		// same container.
		GetSubWindowContainer().RemoveChildren();
		// The title uses TabsPanel.currentPage while the content uses pageIndex.
		// OnCurrentPageChanged passes the same value, so both match.
		string pageTitle = GetLockit(SubPages[TabsPanel.currentPage].title);
		GetElementByName<Text>("textPages").text = pageTitle;
		// fill content
		SubPages[pageIndex].onEnable(GetSubWindowContainer());
	}
}

///---------------------------------------------------------------//

public class BaseSubPage
{
	public readonly string title;
	public readonly System.Action<GameObject> onEnable;

	public BaseSubPage(string _title, System.Action<GameObject> _onEnable)
	{
		title = _title;
		onEnable = _onEnable;
	}
}
