using System;
using UnityEngine;

/// <summary>
/// Shows one shop item (DonateItemsWindow.itemSlot). Declared from its caller; not written yet.
/// </summary>
public class ItemLayoutSlot : MonoBehaviour
{
	public void Init(ShopItemDTO item)
	{
		throw new NotImplementedException();
	}
}
