/*
 * Fills a message window's title and body with GetLockit results for the given keys, then resets
 * the scroll view to its start; close delegates to onBackClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageWallOfText : WindowComponent {
	public MessageWallOfText(){
	}

	public void init(string title, string message)
	{
		GetElementByName<Text>("textTitle", true).text = GetLockit(title);
		GetElementByName<Text>("textMessage", true).text = GetLockit(message);
        GameObject swipe = Helpers.FindRecursive(gameObject, "swipe", false, false);
        if (swipe != null && swipe.GetComponent<ScrollRect>() != null)
        {
            // Vertical 1 and horizontal 0 put the view at its top-left, so a long message opens
            // from its beginning.
            swipe.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            swipe.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
        }
	}

	public void onCloseClick() {
		onBackClick();
	}
}
