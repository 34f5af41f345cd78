using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// One slot type renders two layouts: a gold pack built from a Product, or an ad-reward tile built
/// from an int reward amount.
/// </summary>
public class IapShopItem : WindowComponent,
	IScroll<Product>,
	IScroll<int>
{
  public Product product;
  GoldpackDTO goldpackDTO;

  enum Type { Pack, AdReward };

  /// <summary>
  /// Both fill methods call this first, so only the matching layout is active.
  /// </summary>
  void prep(Type type){
    getElementByName("content").SetActive(type == Type.Pack);
    getElementByName("textName").SetActive (type == Type.Pack);
    getElementByName("contentAdReward").SetActive(type == Type.AdReward);
  }

  public void fillWithData (
    int value, // As in, if someone opts in on an IAP shop ad this is what we pass through.
    object[] args = null, Action callback = null
  ){
    prep(Type.AdReward);
    GetElementByName<UnityEngine.UI.Text>("textReward").text = getLockit("mopub.watchTease.iapShop").Replace("{reward_amount}", value.ToString());
    GetElementByName<UnityEngine.UI.Text>("textBuyReward").text = getLockit("str.earn_encouragement.button.earn");
  }

  public void fillWithData(Product product,object[] obj = null, Action callback = null)
  {
    prep(Type.Pack);
    // The args passed with a Product must hold a GoldpackDTO[]. The pack is matched on
    // product.definition.id.
    var arr = obj as GoldpackDTO[];
    var g = arr.FirstOrDefault(i => i.id == (product.definition.id)); // product.definition.id == xml id
    // With no matching pack, the id is shown in textName and the method returns before product and
    // goldpackDTO are set.
    if ( g == null ) {
      GetElementByName<UnityEngine.UI.Text>("textName").text = "missing xml: " + product.definition.id;
      return;
    }
    this.product = product;
    this.goldpackDTO = g;
    int extra, display;
    PromotionsSystem.getGoldpackAmounts(g, out extra, out display);
    getText("textBuy").text = getLockit("btnBuyLabel");
    getText("textAmount").text = display.ToString();
    getText("textName").text = g.name.ToUpper();
    getText("textPrice").text = product.metadata.localizedPriceString;
    UnityEngine.UI.Image panel = GetElementByName<UnityEngine.UI.Image>("panelImage");
    @_.textureManager.SetTexture(panel, g.imgUrl);

    getElementByName("iconGems").SetActive(false);
    getElementByName("iconGold").SetActive(false);
    
    UnityEngine.UI.Text percent = getText("textPromo"), extraTxt = getText("textExtraAmount");
    if(extra > 0) {
      // 100 * extra is computed as an int, the division runs in double, and the cast truncates.
      // For example, extra 20 and display 120 give 16.67, shown as "+16%".
      int percentNumber = (int)((100 * extra) / (double)display);
      percent.text = "+" + percentNumber + "%";
      extraTxt.text = "+" + extra + " EXTRA";
    }else {
      // With no extra amount, both labels and panelPromo are hidden.
      percent.gameObject.SetActive(false);
      extraTxt.gameObject.SetActive(false);
      getElementByName("panelPromo").SetActive(false);
    }

    GameObject clubBonus = getElementByName("clubBonus");
    // The club bonus tile is shown only when the pack has one. onClubBonusClick reads
    // goldpackDTO.clubBonus, so it depends on this tile being visible.
    clubBonus.SetActive(g.clubBonus != null);
    if(g.clubBonus != null) {
      UnityEngine.UI.Image img = GetElementByName<UnityEngine.UI.Image>("chest");
      @_.textureManager.SetTexture(img, g.clubBonus.imageURL);
    }
  }

//button callback on IapShopItem prefab.
public void onBuy() {
  // product is the one stored by fillWithData(Product, ...).
  GetSystem<PaymentsSystem>().buyGoldpack(product);
}

public void onRewardAdClick() {
  GetSystem<AdSystem>().ActionFired(AdSystem.Source.IapShopIconRewardedClicked, null);
}

public void onClubBonusClick() {
  @_._WindowsManager.OpenWindow<MessageSmallWindow>().init
    ( goldpackDTO.clubBonus.message
    , goldpackDTO.clubBonus.imageURL
    );
}

}
