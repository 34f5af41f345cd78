using System;
using System.Collections.Generic;

/// <summary>
/// A tab window opened with a list of pages and a title, then shown at a page (ClubDetails edit,
/// closed by ClubWindowCreate). Declared from its callers; not written yet.
/// </summary>
public class StandaloneTabWindow : WindowComponent
{
	public void prepare(List<BaseSubPage> pages, string title)
	{
		throw new NotImplementedException();
	}

	public void init(int page)
	{
		throw new NotImplementedException();
	}
}
