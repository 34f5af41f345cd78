/*
 * Detail window for one event-shop package. It shows the item's description, padlock, icon and
 * name, with the quantity and price taken only from the package's first entry and that entry's
 * first price. Buying sends a BUY_IN_EVENT_SHOP message with the shop id, item id, quantity 1 and
 * that price's currency id.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ItemComponent))]
public class ShopPackageInfo : WindowComponent
{
    [SerializeField]
    private Image currencyImage;
    [SerializeField]
    private Text price;
    string shopID;

    bool addBuffIfPossible;
    FisheryDTO fisheryToChangeAfterBuy;
    ItemContext context;
    ShopItemDTO ItemDTO;
    PackagesDTO Package;

    public void Init(ShopItemDTO itemDTO, string _shopID, PackagesDTO package, ItemContext _context, bool _addBuffIfPossible = false, FisheryDTO _fisheryToChangeAfterBuy = null, long amount=0, bool buttonuse=false)
    {
        context = _context;

        ItemDTO = itemDTO;
        shopID = _shopID;
        Package = package;
        fisheryToChangeAfterBuy = _fisheryToChangeAfterBuy;
        addBuffIfPossible = _addBuffIfPossible;

        // info about item
        GetElementByName<Text>("textDesc").text = itemDTO.description.Replace("<br />", "\n");
        if (_.Model.Profile.level < itemDTO.reqLevel)
        {
            GetElementByName<Text>("textLevel").text = itemDTO.reqLevel.ToString();
        }
        else
        {
            GetElementByName("panelPadlock").SetActive(false);
        }

        // Requires at least one package entry holding at least one price.
        GetElementByName("panelQuantity").SetActive(Package.packages[0].amount > 1);
        GetText("textQuantity").text = Package.packages[0].amount.ToString();

        _.TextureManager.SetTexture(GetElementByName("panelIcon"), itemDTO.img_url);
        GetElementByName<Text>("textName").text = itemDTO.name;

        setIngameCurrencyIcon(package.packages[0].prices[0].currency);
        price.text = package.packages[0].prices[0].value.ToString();

        GetElementByName<Text>("textName").text = itemDTO.name;
    }

    public void onBuyClick()
    {
        _.Endpoints.Send<SuccessDTO>(BRARIMEX.MessageType.BUY_IN_EVENT_SHOP, new object[] { shopID, ItemDTO.id, 1, Package.packages[0].prices[0].currency });
    }

    void setIngameCurrencyIcon(string currency)
    {
        // Converts the price's currency id string to its editor currency to pick the sprite.
        currencyImage.sprite = _.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.FromId(currency).GetEditorCurrency());
    }
}
