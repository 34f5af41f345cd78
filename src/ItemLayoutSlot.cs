using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one shop item (DonateItemsWindow.itemSlot): its picture (icon) and name (textName).
/// </summary>
public class ItemLayoutSlot : MonoBehaviour
{
	public void Init(ShopItemDTO item)
	{
		_.TextureManager.SetTexture(gameObject.GetElementByName<Image>("icon"), item.img_url);
		gameObject.GetElementByName<Text>("textName").text = item.name;
	}
}
