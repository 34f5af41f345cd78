/*
 * Shows one donatable item. Init parses the donation id as an int to look up the shop item, shows
 * its texture and the available amount, and wires two paths to the onButton event: the donate
 * button, and the use action of the item info window opened by the info button. Both paths pass
 * the shop item and the donation record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DonateItemSlot : MonoBehaviour
{

	public Text buttonText;
	public Button button;
	public Image itemImage;
	public Text amount;
	public Button infoButton;
	public GameObject useButton;
	public GameObject panelInfo;

	private ShopItemDTO item;
	private ItemToDonate donation;
	public event Action<ShopItemDTO, ItemToDonate> onButton;

	public void Init(ItemToDonate itemToDonate)
	{
		buttonText.text = _.GetSystem<LockitSystem>().GetLockit("fls.donate.event.item.donate");
		donation = itemToDonate;
		item = _.Model.ShopModel.GetItemById(int.Parse(itemToDonate.id));
		button.onClick.AddListener(() =>
		{
			if (onButton != null)
				onButton(item, donation);
		});

		_.TextureManager.SetTexture(itemImage, item.img_url);

		amount.text = donation.amount.ToString();

		infoButton.onClick.AddListener(() =>
		{
			_.WindowsManager.OpenWindow<ShopItemInfo>().Init(item, new ItemContextOnUseAction { onUseAction = (ShopItemDTO shopItem) =>
			{
				if (onButton != null)
					onButton(item, donation);
			}});
		});
	}
}
