/*
 * Draws a reward or item icon with an optional quantity badge. The fill methods remember which
 * shop item, badge or showable the cell represents, along with an ItemContext. onClick copies data
 * from the showable into the item, currency or badge fields. It then opens a ShopItemInfo window
 * for each of those fields that is non-null, so values left from earlier fills can open more than
 * one window. The ItemContext types at the end carry per-use data to that window, such as the gift
 * recipient, the received gift, the club buff target or a use callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardInfoSlot : WindowElement
{
	private ShopItemDTO Item;
	
	private Currency Currency;
	
	private BadgeDTO Badge;
	
	private int BadgePlace;
	
	/// <summary>
	/// The default info context is replaced by Init, by the buff fill and by the item fills.
	/// </summary>
	private ItemContext Context = new ItemContextInfo ();
	
	private long Amount;

	public bool showUseButtonInUnderWindow = false;
	private Showable Showable;

	[SerializeField]
	private Material grayscaleMaterial;

	internal void Init(Showable showable, ItemContext context = null)
	{
		this.Showable = showable;
		// A null context keeps whatever context the cell already has.
		if(context != null) this.Context = context;
		FillWithData(showable.ImageLoader, showable.amount);
	}

	public void FillWithData(Element.Image.ImageLoader imageLoader, long amount = 1)
	{
		this.Amount = amount;

		var iconImg = base.gameObject.GetElementByName("icon");
		// The old texture is cleared before the new image is set.
		imageLoader.UnsetTexture(iconImg);
		imageLoader.SetImage(iconImg);
		
		// The quantity shows only above 1. For example, 1 hides it and 5 shows "5".
		this.GetElementByName("panelQuantity").SetActive(amount > 1);
		if (amount > 1)
		{
			this.GetElementByName("panelQuantity").SetActive(true);
			GetText("textQuantity").text = amount.ToString();
		}
	}

	public void FillWithData(string img_url, bool panelQuantityVisible = false, long amount = 1)
	{
		FillWithData(new Element.Image.ImageLoader(img_url), amount);
	}

	public void FillWithData(BuffItemDTO dto, string to, int club)
	{
		this.Item = dto;
		this.Context = new ItemContextSendClubBuff(to,club);
		_.TextureManager.SetTexture(GetElementByName<Image>("icon"), dto.img);
		GetElementByName("panelQuantity").SetActive(true);
		// The buff multiplier becomes a percentage. For example, 1.25 gives (0.25 × 100) rounded,
		// which is "25%".
		GetElementByName<Text>("textQuantity").text = Mathf.RoundToInt((dto.multiplier - 1)*100) + "%";
	}

    internal void FillWithData(BadgeDTO badgeDTO, int place)
    {
		Badge = badgeDTO;
		BadgePlace = place;
		FillWithData(badgeDTO.ImageLoader, 1);
    }

    public void FillWithData(ShopItemDTO itemDTO, ItemContext context, bool panelQuantityVisible = false, int amount = 0)
	{
		this.Item = itemDTO;
		FillWithData(this.Item.id, context, panelQuantityVisible, amount);
	}

	public void FillWithData(int itemId, ItemContext context, bool panelQuantityVisible = false, int amount = 0)
	{
		this.Context = context;
		// The shop model is queried only when no item is stored yet. A previously set Item
		// therefore wins over itemId. The default amount of 0 hides the quantity.
		if (Item == null)
		{
			this.Item = _.Model.ShopModel.GetItemById(itemId);
		}
		FillWithData(Item.img_url, panelQuantityVisible, amount);
	}

	public void SetRewardLockStatus(bool isLocked)
	{
		// Without the material, nothing changes, and the padlock is not toggled either.
		if(grayscaleMaterial == null)
		{
			Debug.Log("Grayscale material is null");
			return;
		}

		GetElementByName("padlock").SetActive(isLocked);
		var iconImg = this.GetElementByName<Image>("icon");
		var iconFrameImg = this.GetElementByName<Image>("panelFrame");
		if (isLocked){
			iconImg.material = grayscaleMaterial;
			iconFrameImg.material = grayscaleMaterial;
		}else{
			iconImg.material = null;
			iconFrameImg.material = null;
		}
	}

	public void onClick()
	{
		// The showable given to Init decides which field is refreshed before the windows open.
		if(this.Showable is ShopItemIdAmount)
		{
			var item = this.Showable as ShopItemIdAmount;
			this.Item = item.Item;
			this.Amount = item.amount;
		}
		if(this.Showable is CurrencyAmount)
		{
			var currency = this.Showable as CurrencyAmount;
			this.Currency = currency.Currency;
			this.Amount = currency.amount;
		}
		if(this.Showable is BadgeDTO)
		{
			this.Badge = this.Showable as BadgeDTO;
			this.BadgePlace = Badge.place;
		}

		// Each branch is independent, so any combination of item, currency and badge opens its own
		// window.
		if (this.Item != null) _.WindowsManager.OpenWindow<ShopItemInfo>().Init(this.Item, this.Context, false, amount: this.Amount, buttonuse: this.showUseButtonInUnderWindow);
		if (this.Currency != null) _.WindowsManager.OpenWindow<ShopItemInfo>().FillWithData(this.Currency, this.Amount);
		if (this.Badge != null) _.WindowsManager.OpenWindow<ShopItemInfo>().FillWithData(this.Badge, this.BadgePlace);
	}
	
}

public class ItemContext
{
	/// <summary>
	/// Defaults to true for every context type.
	/// </summary>
	public bool showUseButton = true;
	
}

public class ItemContextGift : ItemContext
{
	public readonly string personId;
	
	public ItemContextGift(string personId)
	{
		this.personId = personId;
	}
}

public class ItemContextInfo : ItemContext
{

}

public class ItemContextBuy : ItemContext
{

}

public class ItemContextOnUseAction : ItemContextBuy
{
	/// <summary>
	/// A callback that receives the shop item.
	/// </summary>
	public System.Action<ShopItemDTO> onUseAction;

}

public class ItemContextGiftReceive : ItemContext
{
	public readonly GiftReceivedDTO dto;

	public ItemContextGiftReceive(GiftReceivedDTO dto)
	{
		this.dto = dto;
	}
}
public class ItemContextSendClubBuff : ItemContext
{
	public int club;
	public string to;

	public ItemContextSendClubBuff(string to, int club)
	{
		this.to = to;
		this.club = club;
	}
}
