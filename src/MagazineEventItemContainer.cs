/*
 * Fills one row of a magazines day. The injected slot gets the shop item with the row's id, then
 * two property rows are added: the item's points with their unit, and its total as the opened
 * count.
 */
using UnityEngine;

public class MagazineEventItemContainer : MonoBehaviour
{
    public InjectPrefab itemIP;

    public RectTransform propertiesContainer;
    public GameObject propertyPrefab;

    public void Init(MagazineEventVariantsDTOs.Item item)
    {
        itemIP.GetComponentFromInstance<MagazineEventSlot>().Init(_.Model.ShopModel.GetItemById(item.id));
        var itemName = Instantiate(propertyPrefab, propertiesContainer);
        itemName.GetComponent<DisplayableProperty>().Init(OftenUsedLockits.GetLockit("fls.fish.magazine.variants.value"),
            item.points.ToString() + " " + OftenUsedLockits.GetLockit("pkt"));
        var opened = Instantiate(propertyPrefab, propertiesContainer);
        opened.GetComponent<DisplayableProperty>().Init(OftenUsedLockits.GetLockit("fls.fish.magazine.variants.opened"),
            item.total.ToString());
    }
}
