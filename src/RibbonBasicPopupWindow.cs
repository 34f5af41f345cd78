/*
 * Fills the ribbon popup for three cases: a bought promo pack, a sample of random shop items, and
 * a single gift item. Each public Init builds an Element list in display order. The private Init
 * then sets the ribbon text and passes the list to the base window, which adds the widgets from
 * top to bottom. Every button closes the popup through onBackClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Lockit;
using BRARIMEX;
using TMPro;
using BeatsGameAPI;

public class RibbonBasicPopupWindow : BaseBasicWindow {

    public Text TextRibbon;

    internal void Init(PromopackOneOnOneDTO promopackOneOnOne) {
        List<Element> elements = new List<Element>();

        elements.Add(new Element.Text(GetLockit("fls.bought.promopack.title")));
        elements.Add(new Element.Image(new Element.Image.ImageLoader(promopackOneOnOne.image), 200));
        elements.Add(Element.Image.Separator);
        elements.Add(new Element.Text(GetLockit("promotionPopupGainLabel")));
        // The slot count comes from one GetShowables call and each filler call fetches the list
        // again, so index stays valid only while the reward keeps the same number of showables.
        elements.Add(new Element.SlotsWheel(typeof(RewardInfoSlot), delegate (int index, WindowElement slot) {
            List<Showable> showables = promopackOneOnOne.reward.GetShowables();
            (slot as RewardInfoSlot).Init(showables[index]);
        }, promopackOneOnOne.reward.GetShowables().Count));
        elements.Add(new Element.Button(GetLockit("fls.general.rewards.button"), delegate (BaseBasicWindow bbc) {
            bbc.onBackClick();
        }));

        Init(GetLockit("achievementsPopupHeader"), elements);
    }

    internal void InitPossibilities() {
        List<Element> elements = new List<Element>();
        elements.Add(new Element.Text(GetLockit("fls.bought.promopack.title")));
        elements.Add(new Element.Image(new Element.Image.ImageLoader(_.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Gold)), 200));
        elements.Add(Element.Image.Separator);
        elements.Add(new Element.Text(GetLockit("next text")));
        elements.Add(new Element.SlotsWheel(typeof(RewardInfoSlot), delegate (int index, WindowElement slot) {
            int itemCount = _.InitialData.shop.Items.Count;
            List<int> ids = new List <int>(_.InitialData.shop.Items.Keys);
            // Integer Random.Range excludes its upper bound, so each slot gets an id from list
            // index 1 to Count - 1. With 10 items, for example, the index falls between 1 and 9.
            int kalle = ids[UnityEngine.Random.Range(1, ids.Count)];
            
            (slot as RewardInfoSlot).Init(new ShopItemIdAmount { id = kalle});
        }, 25));
        elements.Add(new Element.Button("Buy <placeholder>", delegate (BaseBasicWindow bbc) {
            bbc.onBackClick();
        }));

        Init(GetLockit("fls.purchase.type_none"), elements);
    }

    internal void Init(RandomItemMessageDTO randomItemMessageDTO) {
        List<Element> elements = new List<Element>();

        elements.Add(new Element.Text(GetLockit("fls.giftlink.rewards")));
        // A single slot that shows the DTO's item id and amount.
        elements.Add(new Element.SlotsWheel(typeof(RewardInfoSlot), delegate (int index, WindowElement slot) {
            (slot as RewardInfoSlot).Init(new ShopItemIdAmount { id = randomItemMessageDTO.item_id, amount = randomItemMessageDTO.amount});
        }, 1));
        elements.Add(new Element.Button(GetLockit("fls.duels.reward.claim"), delegate (BaseBasicWindow bbc) {
             bbc.onBackClick();
        }));

        // The ribbon shows the DTO's topic exactly as given, without a GetLockit lookup.
        Init(randomItemMessageDTO.topic, elements);
    }

    private void Init(string ribbonText, List<Element> elements) {
        TextRibbon.text = ribbonText;
        Init(elements);
    }
}
