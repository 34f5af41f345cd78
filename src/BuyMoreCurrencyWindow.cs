/*
 * Tells the player they lack a currency and offers a rewarded ad for gold, or a purchase for gold
 * and gems; either button leads away from this window.
 */
using UnityEngine;

public class BuyMoreCurrencyWindow : WindowComponent
{
    public void fillWithData(Currency currency)
    {
        // The ad button needs gold and an available reward for this source.
        gameObject.GetElementByName("btnAdReward").SetActive(currency == Currency.Gold && _.GetSystem<AdSystem>().IsRewardAvailable(AdSystem.Source.BuyMoreCurrencyIconRewardedClicked));
        gameObject.GetElementByName("btnBuy").SetActive(currency == Currency.Gold || currency == Currency.Gems);
        
        // A missing link in the AdsDTO chain is only logged, so textMessage below still gets set.
        try
        {
            GetText("buttonAdRewardText").text = GetLockit("mopub.watchTease.iapShop").Replace("{reward_amount}", _.GetSystem<AdSystem>().AdsDTO.showing.rewarded.amount.ToString());
        }
        catch (System.NullReferenceException e)
        {
            Debug.LogError("There was an exception when setting text for buttonAdRewardText " + e.Message);
        }

        Debug.Log(GetLockit("tooPoorContent"));
        Debug.Log(currency.Geritive);
        
        GetText("textMessage").text = GetLockit("tooPoorContent").Replace("{currency}", currency.Geritive);
    }

    public void onAdRewardClick()
    {
        // The ad reward is requested before the window closes.
        _.GetSystem<AdSystem>().ActionFired(AdSystem.Source.BuyMoreCurrencyIconRewardedClicked);
        onBackClick();
    }

    public void onBuyClick()
    {
        _.WindowsManager.CloseWindow<BuyMoreCurrencyWindow>();
        _.GetSystem<PaymentsSystem>().OpenGoldpacksWindow();
    }
}
