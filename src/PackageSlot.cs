/*
 * Shows one shop package as a slot. Init fills the price, discount, quantity, lock and bought
 * state and the icon from the item and package data. The buy click then opens package info with
 * the stored item and package, so Init must run before onBuyBtnClick. Only the first package entry
 * and its first price are shown.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PackageSlot : WindowElement
{
	ShopItemDTO ItemDTO;
	public PackagesDTO package;

	[SerializeField] GameObject currencies;
	[SerializeField] Text textBuy;

	void Start()
	{
		textBuy.text = GetLockit ("btnBuyLabel");
	}

	public void Init(ShopItemDTO itemDTO, PackagesDTO package, object[] args = null, Action callback = null)
	{
		this.package = package;

		// This call without an argument finds only active child images, so images under inactive
		// children keep their masking.
		Image[] imgs = GetComponentsInChildren<Image>();
		
		foreach(Image img in imgs)
		{
			img.maskable = false;
		}

		ItemDTO = itemDTO;

		// remove all default currency
		for( int i = 0; i < currencies.transform.childCount; i++) {
			// Destroy is deferred to the end of the frame, so childCount stays the same during the
			// loop and every index stays valid.
			GameObject.Destroy(currencies.transform.GetChild(i).gameObject);
		}

		// This throws if package.packages or its first prices list is empty.
		currencies.AddSubWindow<CurrencySlotWithDiscount>()
			.fillWithSpriteAndValue (_.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.FromId(package.packages[0].prices[0].currency).GetEditorCurrency()), package.packages[0].prices[0].value.ToString());


		GetElementByName("panelPromoDiscount").SetActive(itemDTO.HasPromo());
		GetText("_textDiscount").text = "-" + itemDTO.Discount + "%";

		// set props
		GetElementByName("panelQuantity").SetActive(package.packages[0].amount>1);
		GetText("textQuantity").text = package.packages[0].amount.ToString();

		// A reqLevel of 5 with a profile level of 5 counts as unlocked.
		bool unlocked = itemDTO.reqLevel<=_.Model.Profile.level;
		if(unlocked)
		{
			GetElementByName("panelPadlock").SetActive(false);
			GetElementByName("panelPadlockSmall").SetActive(false);
			SetMaterial(gameObject);
		}
		else
		{
			GetElementByName("panelPadlock").SetActive(true);
			GetElementByName("panelPadlockSmall").SetActive(true);
			
			SetMaterial(gameObject,_.GetSystem<GraphicsSystem>().Grayscale);

			// The grayscale set just above is cleared here for panelInfo alone, so it keeps its
			// default look.
			GetElementByName<Image>("panelInfo").material=null;
		}

		GetElementByName("panelPromoNew").SetActive(itemDTO.isNew);
		GetElementByName("newItemIndicator").SetActive(false);

		Dictionary<int, int> Restrictions = _.GetSystem<ShopSystem>().Restrictions;
		// An item with no restriction entry is never treated as bought here; one with an entry at
		// 0 or below is.
		if(_.Model.ShopModel.IsItemPermanentlyBought(itemDTO) || (Restrictions.ContainsKey(itemDTO.id) && Restrictions[itemDTO.id]<=0))
		{
			markAsPermanentlyBought();
		}
		else
		{
			GetElementByName("_textBuy").SetActive(true);
			GetElementByName("panelPermanentlyBought").SetActive(false);
		}

		// set the image
		GameObject image = GetElementByName("icon");
		
		_.TextureManager.SetTexture(image, itemDTO.img_url);
	}

	public void markAsPermanentlyBought()
	{
		GetElementByName("panelPadlockSmall").SetActive(false);
		GetElementByName("_textBuy").SetActive(false);
		GetElementByName("panelPermanentlyBought").SetActive(true);
	}
	
	public void onBuyBtnClick()
	{
        // ItemDTO and package are the values stored by the last Init call.
        _.GetSystem<ShopSystem>().OpenPackageInfo(ItemDTO, package, new ItemContextBuy());
	}
}
