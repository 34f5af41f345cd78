/*
 * Fills the player-info profile tab: rank, album and elo points, elo bucket, best fish and catch
 * weight, a ranking slot, a Facebook-connect teaser and info buttons. FillWithData stores the
 * portal id first, because FillFacebookConnect compares against it and onSendGiftClick uses it.
 * The ranking slot is drawn from the stats at once and redrawn when the social profile arrives.
 */
using System.Globalization;
using UnityEngine.UI;

public class PlayerInfo : ProfileCategoriesPage
{
    string PortalId;

    public override void FillWithData(string portalId, PlayerStatsDTO PlayerStats, bool buttonVisible = false, CaughtFishDTO fish = null)
    {
        // A missing portal id or missing stats closes the enclosing window instead of drawing a
        // half-filled page.
        if (portalId == null || PlayerStats == null) {
            _.WindowsManager.CloseWindow (GetComponentInParent<WindowComponent> ());
            return;
        }

        PortalId = portalId;

        FillPlayerStats(PlayerStats);
        SetBestFish(PlayerStats);
        SetFish(PlayerStats);
        FillRankingBestFishSlotReference (portalId, PlayerStats);

        FillFacebookConnect ();

        SetButtons (portalId);

        return;
    }

    void SetButtons(string portalId) {
        // The gift button appears only on other players' profiles.
        GetElementByName("buttonGift").SetActive(_.GetSystem<LoginSystem>().portalId != portalId);

        GetElementByName<InjectPrefab>("buttonInfoRank").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("fls.rankInfo.message"),
                    GetLockit("fls.rankInfo.title"));
            });

        GetElementByName<InjectPrefab>("buttonInfoAlbumPoints").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("str.fls.album.ranking.info.message"),
                    GetLockit("str.fls.album.tab_name"));
            });

        // The two elo buttons pass only a message, without a title.
        GetElementByName<InjectPrefab>("buttonInfoEloPoints").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("fls.duels.mobile.elo.rank.info.message"));
            });

        GetElementByName<InjectPrefab>("buttonInfoEloRank").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("fls.duels.mobile.rank.info.message"));
            });

        GetElementByName<InjectPrefab>("buttonInfoBiggestFish").GetComponentFromInstance<SmallButton>()
            .Init(ButtonIcon.Info, () => {
                _.WindowsManager.OpenWindow<MessageWindow>().Init(
                    GetLockit("fls.biggestFishInfo.message"),
                    GetLockit("fls.biggestFishInfo.title"));
            });
    }
        

    void FillFacebookConnect() {
        // The teaser is visible only to a guest viewing their own profile; the controller is still
        // built when it is hidden.
        GetElementByName("facebookConnect").SetActive (_.GetSystem<LoginSystem> ().CurrentPlatform is GuestPlatform && _.GetSystem<LoginSystem> ().portalId == PortalId);
        new ConnectWithFacebookController (GetElementByName<InjectPrefab> ("facebookConnect").GetComponentFromInstance<ConnectWithFacebookView>(), GetLockit ("loginWithFacebookLabel"), ConnectWithFacebookController.Action.ShowTeaser);
    }

    void FillRankingBestFishSlotReference(string portalId, PlayerStatsDTO PlayerStats) {
        GameObjectExtensions.AddSubWindow<RankingBestFishSlot>(GetElementByName("rankingBestFishSlotReference")).FillWithData(PlayerStats.player);

        // The reply redraws the slot only if its first entry is non-null and this page is still
        // active; ProfileCategories destroys pages on tab switch, so a late reply can find it
        // gone.
        _.GetSystem<LoginSystem>().GetProfile(portalId).then(this, (profile) => {
            if (profile[0] != null && gameObject != null && gameObject.activeSelf) {
                GetElementByName("rankingBestFishSlotReference").GetComponentInChildren<RankingBestFishSlot>().FillWithData(profile[0]);
            }
        });
    }

    void SetFish(PlayerStatsDTO PlayerStats) {
        if (PlayerStats.player.fish != null) {
            // Weight is parsed with the invariant culture, so a dot-decimal string such as "1.25"
            // reads the same on any device locale before WeightUtil formats it.
            GetElementByName<Text>("textWeight").text = WeightUtil.GetWeightString(double.Parse(PlayerStats.player.fish.weight, CultureInfo.InvariantCulture));
        } else {
            GetElementByName<Text>("textWeight").text = "0.000";
        }
    }

    void SetBestFish(PlayerStatsDTO PlayerStats) {
        // Both bestFish and fish are needed because the slot is initialised from the pair; the
        // slot's level and knowledge panels are hidden here.
        if (PlayerStats.player.bestFish != null && PlayerStats.player.fish != null) {
            GetElementByName<Text>("textBiggestFishName").text = PlayerStats.player.bestFish.name;
            var slot = GameObjectExtensions.AddSubWindow<FishInfoSlot>(GetElementByName("buttonBiggestFish"));
            slot.InitInfo(PlayerStats.player.bestFish, PlayerStats.player.fish, true);
            slot.GetElementByName("panelLevel").SetActive(false);
            slot.GetElementByName("panelKnowledge").SetActive(false);
        } else {
            GetElementByName<Text>("textBiggestFishName").text = OftenUsedLockits.GetLockit("str.profile.noFish");
        }
    }
    

    void FillPlayerStats(PlayerStatsDTO PlayerStats) {
        GetElementByName<Text>("textRankName").text = PlayerStats.player.rankName;
        // Both point values get the localised "pkt" suffix, e.g. 120 followed by that text.
        GetElementByName<Text>("textAlbumPoints").text = PlayerStats.player.pointsEarned + " " + GetLockit("pkt");
        GetElementByName<Text>("textEloPoints").text = PlayerStats.player.elo + " " + GetLockit("pkt");
        GetElementByName<Text>("textEloRank").text = PlayerStats.player.GetBucket().name;
    }

    public void onSendGiftClick()
    {
        // Guests get the Facebook teaser instead of the gifting window.
        if (_.GetSystem<LoginSystem>().IsGuest())
        {
            ConnectWithFacebookController.ShowTeaser();
            return;
        }

        _.GetSystem<GiftingSystem>().OpenGifting(PortalId);
    }
}
