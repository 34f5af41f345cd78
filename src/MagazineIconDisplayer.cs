/*
 * Shows the player's magazine count as an icon. Awake replaces the serialized sprites with their
 * AssetDownloader versions, draws the current MagazinesSystem value and follows OnValueChanged
 * until destroyed. With magazines, a click asks the server to open one and shows
 * OpenMagazinesWindow with the reply. With none, a click opens the shop instead.
 */
using System;
using BRARIMEX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MagazineIconDisplayer : MonoBehaviour
{
    public Sprite activeSprite;
    public Sprite notActiveSprite;
    public Image iconImage;
    public Text ammountField;
    public Sprite magazineWithTokens;
    [SerializeField]
    private bool useTokensIcon;
    [SerializeField]
    private bool active;

    private void Awake()
    {
        this.activeSprite = AssetDownloader.GetSprite(this.activeSprite);
        this.notActiveSprite = AssetDownloader.GetSprite(this.notActiveSprite);
        // SetUp reads magazines.amount, so MagazinesSystem must already hold a DTO when this runs.
        this.SetUp(MagazinesSystem.Magazines);
        MagazinesSystem.OnValueChanged += new Action<MagazinesDTO>(this.SetUp);
    }

    private void OnDestroy()
    {
        MagazinesSystem.OnValueChanged -= new Action<MagazinesDTO>(this.SetUp);
    }

    public void SetUp(MagazinesDTO magazines)
    {
        // The active or tokens sprite is applied first; the else branch replaces it when the count
        // is zero.
        this.iconImage.sprite = this.GetSprite();
        // The assignment inside the condition stores whether any magazines exist; OnMagazinesClick
        // relies on that stored value.
        if (this.active = magazines.amount > 0)
        {
            this.ammountField.transform.parent.gameObject.SetActive(true);
            this.ammountField.text = magazines.amount.ToString();
        }
        else
        {
            this.ammountField.transform.parent.gameObject.SetActive(false);
            this.iconImage.sprite = this.notActiveSprite;
        }
    }

    private Sprite GetSprite()
    {
        if (this.useTokensIcon)
        {
            return this.magazineWithTokens;
        }
        return this.activeSprite;
    }

    public void OnMagazinesClick()
    {
        if (this.active)
        {
            _.Endpoints.Send<MagazineDTO>(MessageType.OPEN_MAGAZINE, null, true, null, delegate (MagazineDTO msg) {
                _.WindowsManager.OpenWindow<OpenMagazinesWindow>(false).Fill(msg);
            }, false);
        }
        else
        {
            // Opens the first subcategory of shop main category "mc8". Any exception, such as a
            // missing category or empty subcats, falls back to the main category list.
            try
            {
                _.GetSystem<ShopSystem>().openStorageItemList(_.Model.ShopModel.GetShopMainCatById("mc8").subcats[0], ShopSystem.LowerFieldsType.KNOWLEDGE);
                return;
            }
            catch (Exception)
            {
                _.GetSystem<ShopSystem>().OpenShopMainCategories();
                return;
            }
        }
    }

    /// <summary>
    /// Redraws immediately so the sprite switch is visible without waiting for a value change.
    /// </summary>
    public void SetIconWithTokens(bool val)
    {
        this.useTokensIcon = val;
        this.SetUp(MagazinesSystem.Magazines);
    }
}
