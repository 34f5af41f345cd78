using System.Collections.Generic;

/// <summary>
/// A tab window opened with a list of pages and a title, then shown at a page with init (ClubDetails
/// edit, closed by ClubWindowCreate).
/// </summary>
public class StandaloneTabWindow : TabWindow
{
	private List<BaseSubPage> pages;
	private string title;

	public void prepare(List<BaseSubPage> pages, string title)
	{
		this.pages = pages;
		this.title = title;
	}

	protected override List<BaseSubPage> FillSubPages()
	{
		return pages;
	}

	protected override string GetTitle()
	{
		return title;
	}
}
