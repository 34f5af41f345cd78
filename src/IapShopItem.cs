/*
 * Scroll entry for the in-app purchase shop, in one of two layouts: a gold pack bound to a store
 * Product, or a rewarded-ad offer bound to an int amount. prep toggles which content panels are
 * visible. The pack Init looks up the matching GoldpackDTO by product id in the args array. It
 * then fills the name, amount, price, bonus percent and club bonus. The buy and club bonus
 * handlers use the stored DTO.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Purchasing;

public class IapShopItem : WindowElement,
	IScroll<Product>,
	IScroll<int>
{
  public Product product;
  GoldpackDTO goldpackDTO;

  enum Type { Pack, AdReward };

  void prep(Type type){
    GetElementByName("content").SetActive(type == Type.Pack);
    GetElementByName("textName").SetActive (type == Type.Pack);
    GetElementByName("contentAdReward").SetActive(type == Type.AdReward);
  }

  public void Init (
    int value, // As in, if someone opts in on an IAP shop ad this is what we pass through.
    object[] args = null, Action callback = null
  ){
    prep(Type.AdReward);
    // "{reward_amount}" in the lockit text is replaced with the passed value.
    GetElementByName<UnityEngine.UI.Text>("textReward").text = GetLockit("mopub.watchTease.iapShop").Replace("{reward_amount}", value.ToString());
    GetElementByName<UnityEngine.UI.Text>("textBuyReward").text = GetLockit("str.earn_encouragement.button.earn");
  }

  public void Init(Product product,object[] obj = null, Action callback = null)
  {
    prep(Type.Pack);
    var arr = obj as GoldpackDTO[];
    // The args must be a GoldpackDTO[]. For any other type the as cast gives null, and
    // FirstOrDefault then throws ArgumentNullException.
    var g = arr.FirstOrDefault(i => i.Id == (product.definition.id)); // product.definition.id == xml id
    // With no matching pack, only a "missing xml" name is shown, and product and goldpackDTO are
    // not set for this item.
    if ( g == null ) {
      GetElementByName<UnityEngine.UI.Text>("textName").text = "missing xml: " + product.definition.id;
      return;
    }
    this.product = product;
    this.goldpackDTO = g;
    int extra, display;
    PromotionsSystem.getGoldpackAmounts(g, out extra, out display);
    GetText("textBuy").text = GetLockit("btnBuyLabel");
    GetText("textAmount").text = display.ToString();
    GetText("textName").text = g.name.ToUpper();
    GetText("textPrice").text = product.metadata.localizedPriceString;
    UnityEngine.UI.Image panel = GetElementByName<UnityEngine.UI.Image>("panelImage");
    _.TextureManager.SetTexture(panel, g.imgUrl);

    GetElementByName("iconGems").SetActive(false);
    GetElementByName("iconGold").SetActive(false);
    
    UnityEngine.UI.Text percent = GetText("textPromo"), extraTxt = GetText("textExtraAmount");
    if(extra > 0) {
      // The percent is truncated: extra 20 with display 120 gives 2000 / 120.0 = 16.67, shown as
      // "+16%".
      int percentNumber = (int)((100 * extra) / (double)display);
      percent.text = "+" + percentNumber + "%";
      extraTxt.text = "+" + extra + " EXTRA";
    }else {
      percent.gameObject.SetActive(false);
      extraTxt.gameObject.SetActive(false);
      GetElementByName("panelPromo").SetActive(false);
    }

    GameObject clubBonus = GetElementByName("clubBonus");
    clubBonus.SetActive(g.clubBonus != null);
    if(g.clubBonus != null) {
      UnityEngine.UI.Image img = GetElementByName<UnityEngine.UI.Image>("chest");
      _.TextureManager.SetTexture(img, g.clubBonus.imageURL);
    }
  }

//button callback on IapShopItem prefab.
public void onBuy() {
  GetSystem<PaymentsSystem>().BuyProduct(goldpackDTO);
}

public void onRewardAdClick() {
  GetSystem<AdSystem>().ActionFired(AdSystem.Source.IapShopIconRewardedClicked, null);
}

public void onClubBonusClick() {
  _.WindowsManager.OpenWindow<MessageSmallWindow>().Init
    ( goldpackDTO.clubBonus.message
    , goldpackDTO.clubBonus.imageURL
    );
}

}
