using System;

/// <summary>
/// Page index of a paged window. Callers subscribe to OnCurrentPageChanged before setting
/// currentPage and expect each assignment to raise it (TabWindow, Quests, QuestDescription, ...).
/// The arrows of Quests and QuestsCategory step past the ends without a bounds check, so the page
/// wraps: one past the last is the first, one before the first is the last.
/// </summary>
public class TabsPanel
{
	public event Action OnCurrentPageChanged;

	private int page;

	public TabsPanel()
	{
	}

	public TabsPanel(int numberOfTabs)
	{
		this.numberOfTabs = numberOfTabs;
	}

	public int numberOfTabs { get; set; }

	public int currentPage
	{
		get { return page; }
		set
		{
			page = numberOfTabs > 0 ? (value % numberOfTabs + numberOfTabs) % numberOfTabs : value;
			if (OnCurrentPageChanged != null)
				OnCurrentPageChanged();
		}
	}
}
