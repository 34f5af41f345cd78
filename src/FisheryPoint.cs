/*
 * Draws one fishery marker on the map from a FisheryDTO, changing the lock button, grayscale
 * texts, level, name and the "last visited" highlight. While enabled it listens to two static
 * events: a continent change destroys the marker, and a fishery update refills it when the ids
 * match. A click asks FisherySystem for this fishery's info.
 */
using System;
using UnityEngine;

public class FisheryPoint : WindowElement
{
    public Material grayscale;

    /// <summary>
    /// Unsubscribing here pairs with OnEnable, so destroyed or hidden markers leave no handlers on
    /// the static events.
    /// </summary>
    private void OnDisable()
    {
        Map.onChangedContinent -= new Map.ChangedContinent(this.onChangedContinent);
        FisherySystem.onFisheryUpdated -= new FisherySystem.FisheryUpdated(this.updatePoint);
    }

    private void OnEnable()
    {
        Map.onChangedContinent += new Map.ChangedContinent(this.onChangedContinent);
        FisherySystem.onFisheryUpdated += new FisherySystem.FisheryUpdated(this.updatePoint);
    }

    public void fillWithData(FisheryDTO fishery)
    {
        this.fisheryId = fishery.id;
        if (fishery.activeForPlayer)
        {
            this.GetElementByName("btnLocked", false).SetActive(false);
        }
        else
        {
            base.SetMaterial(this.GetElementByName("textLevel", false), this.grayscale, false);
            base.SetMaterial(this.GetElementByName("textName", false), this.grayscale, false);
        }
        // A lastFisheryId of 0 is treated as "none", so no marker is highlighted before the player
        // has visited any fishery.
        this.GetElementByName("panelActive", false).SetActive((_.Model.Profile.lastFisheryId != 0) && (_.Model.Profile.lastFisheryId == this.fisheryId));
        // A level of 0 is shown as 1. For example, level 0 gives "<fisheryLevel> 1" and level 4
        // gives "<fisheryLevel> 4".
        this.GetText("textLevel").text = this.GetLockit("fisheryLevel") + " " + ((fishery.level == 0) ? 1 : fishery.level);
        this.GetText("textName").text = fishery.name;
    }

    private void onChangedContinent()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void onClick()
    {
        _.GetSystem<FisherySystem>().GetFisheryInfo(this.fisheryId);
    }

    /// <summary>
    /// Every marker receives every update, so it compares ids and refills only itself.
    /// </summary>
    private void updatePoint(FisheryDTO fishery)
    {
        if (fishery.id == this.fisheryId)
        {
            this.fillWithData(fishery);
        }
    }

    public int fisheryId { get; private set; }
}
