/*
 * Builds a summary page with one slot per given magazine page, capped at six. Each slot shows the
 * fish, "+amount" and the icon for that page type from the shop magazine's URL list. Click
 * forwards to any onClick subscribers.
 */
using System;
using System.Linq;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

public class MagazineSummaryPage : MonoBehaviour
{
    public GameObject backgroundObject;
    public GameObject slotPrefab;

    public event Action onClick;

    public void Fill(MagazinePageDTO[] pagesToSum, string bgUrl, ShopItemDTO shopMag)
    {
        _.TextureManager.SetTexture(this.backgroundObject.GetComponent<Image>(), bgUrl);
        // Pages past the sixth are ignored; OpenMagazinesWindow passes groups of at most six.
        for (int i = 0; (i < pagesToSum.Length) && (i < 6); i++)
        {
            MagazineSummarySlot component = UnityEngine.Object.Instantiate<GameObject>(this.slotPrefab, this.backgroundObject.transform).GetComponent<MagazineSummarySlot>();
            ShopItemDTO fish = _.Model.FisheryModel.GetFish(pagesToSum[i].token.id, true);
            component.fishName.text = fish.name;
            component.amount.text = "+" + pagesToSum[i].amount;
            _.TextureManager.SetTexture(component.fishFace, fish.big_img_url);
            // First throws if the shop item has no URL entry for this page type.
            _.TextureManager.SetTexture(component.icon, shopMag.pages.pages.First<MagazineShopPagesDTO.PagesUrlsDTO>(p => p.type == pagesToSum[i].type).icon);
        }
    }

    public void Click()
    {
        if (this.onClick != null)
        {
            this.onClick();
        }
    }
}
