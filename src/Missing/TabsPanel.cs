using System;

/// <summary>
/// Page index of a paged window. Callers subscribe to OnCurrentPageChanged before setting
/// currentPage and expect the assignment to raise it (TabWindow, Quests, QuestDescription, ...).
/// Declared from its callers; not written yet.
/// </summary>
public class TabsPanel
{
	public event Action OnCurrentPageChanged;

	public TabsPanel()
	{
		throw new NotImplementedException();
	}

	public TabsPanel(int numberOfTabs)
	{
		throw new NotImplementedException();
	}

	public int numberOfTabs
	{
		get { throw new NotImplementedException(); }
		set { throw new NotImplementedException(); }
	}

	public int currentPage
	{
		get { throw new NotImplementedException(); }
		set { throw new NotImplementedException(); }
	}
}
