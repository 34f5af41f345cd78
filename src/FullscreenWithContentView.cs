/*
 * Fills a titled full-screen list of recommended shop items. It sets the title, routes the close
 * and back buttons to the connector's handlers, and fills the wheel.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class FullscreenWithContentView
{
	public FullscreenWithContentView(FullscreenWithContentConnector connector, string title, int[] recommended)
	{
		connector.GetElementByName<Text>("textTitle").text = title;
		connector.GetElementByName("btnCloseToMain").GetComponentInChildren<Button>().onClick.AddListener(() => {
			connector.onCloseClick();
		});
        connector.GetElementByName("buttonBack").GetComponentInChildren<Button>().onClick.AddListener(() => {
            connector.onBackClick();
        });

        // Keys are resolved into items before the wheel is filled, so each slot only has to index
        // this list.
        List<ShopItemDTO> items = new List<ShopItemDTO>();
		foreach (int i in recommended)
		{
			items.Add(@_.InitialData.shop.Items[i]);
		}

		connector.SlotsWheel.PopulateScroll<ShopSlot>(
			(index, slot) =>
			{
				((ShopSlot)slot).Init(items[index], null);
			},
			items.Count);
	}
}
