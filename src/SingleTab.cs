/*
 * Lets a tab element ask the nearest TabWindow above it to redraw its current page. The search
 * starts at the tab's own transform and climbs through its parents, and it throws if no TabWindow
 * is found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SingleTab : WindowElement
{
	///--------[Handling click]--------//

	public void RefreshMe()
	{
		GetTabWindow().OnCurrentPageChanged();
	}

	///--------[Helpers]--------//

	TabWindow GetTabWindow()
	{
		for (Transform tr=gameObject.transform; tr!= null; tr=tr.parent)
		{
			if (tr.GetComponent<TabWindow>() != null)
				return tr.GetComponent<TabWindow>();
		}
		throw new Exception("There is no tab window in the hierarchy tree of single tab: " + gameObject.name);
	}
}
