/*
 * Shows one level bucket of the album ranking: the selected bucket's name, arrow buttons that
 * reopen the ranking at the neighbouring bucket, the viewer's own row when present, and a wheel of
 * players. Names, avatars and levels come from social profiles fetched asynchronously; each result
 * fills the DTOs and then redraws the slots already populated.
 */
using System.Collections.Generic;
using System.Linq;

public class AlbumRanking : WindowComponent
{

    public void FillWithData(FishAlbumRankDTO fishAlbumRankDTO)
    {
        GetElementByName<UnityEngine.UI.Text>("textCategoryName").text = GetLockit("str.fls.album.ranking_tab_name");
        // First throws if no bucket is marked selected.
        var actualBucket = fishAlbumRankDTO.buckets.First(t => t.selected);

        GetElementByName<UnityEngine.UI.Text>("textPages").text = actualBucket.bucketName;

        // Listeners are cleared before adding, so refilling the window leaves one handler per
        // arrow.
        GetElementByName<UnityEngine.UI.Button>("btnArrowPagesRight").onClick.RemoveAllListeners();
        GetElementByName<UnityEngine.UI.Button>("btnArrowPagesRight").onClick.AddListener(delegate () {
            _.GetSystem<AlbumSystem>().OpenRanking(fishAlbumRankDTO.buckets.NextBucket(actualBucket.bucketMinLevel).bucketMinLevel);
        });

        GetElementByName<UnityEngine.UI.Button>("btnArrowPagesLeft").onClick.RemoveAllListeners();
        GetElementByName<UnityEngine.UI.Button>("btnArrowPagesLeft").onClick.AddListener(delegate () {
            _.GetSystem<AlbumSystem>().OpenRanking(fishAlbumRankDTO.buckets.PreviousBucket(actualBucket.bucketMinLevel).bucketMinLevel);
        });
              
        var me = fishAlbumRankDTO.me;
        GetElementByName("panelPlayer").SetActive(false);

        if (me != null) {
            GetElementByName("panelPlayer").SetActive(true);
            RankingBestFishSlot mySlot = null;

            // mySlot is assigned only after this callback is registered, so if the profile arrives
            // synchronously the null check skips it and the fill a few lines below still uses the
            // updated DTO.
            _.GetSystem<LoginSystem>().getMyProfile().then((myProfile) => {
                me.social.name = myProfile.getName();
                me.social.avatar = myProfile.getPhotoURL();
                me.social.portalId = me.portalId;
                // int.Parse throws FormatException when level is not an integer string.
                me.social.level = int.Parse (me.level);
                if (mySlot != null) {
                    mySlot.FillWithData(me, true);
                }
            });

            mySlot = GameObjectExtensions.AddSubWindow<RankingBestFishSlot>(GetElementByName("playerContainer"));
            mySlot.FillWithData(me, true);
        }

        fishAlbumRankDTO.players = Util.FilterDevPlayers(fishAlbumRankDTO.players);
        // Profiles are matched by portalId, so a player with no returned profile keeps its
        // existing social fields.
        var listOfIds = new List<string> (fishAlbumRankDTO.players.Select (person => person.portalId));

        _.GetSystem<LoginSystem>().GetProfiles(listOfIds).then((socialProfiles) => {

            //If in the meantime this window was closed break the operation
            if (this == null || this.gameObject == null || !this.gameObject.activeSelf) {
                return;
            }

            for (int i = 0; i < fishAlbumRankDTO.players.Length; i++) {
                var profile = socialProfiles.FirstOrDefault(t => t.getId() == fishAlbumRankDTO.players[i].portalId);

                if (profile != null) {
                    fishAlbumRankDTO.players[i].social.name = profile.getName();
                    fishAlbumRankDTO.players[i].social.avatar = profile.getPhotoURL();
                    fishAlbumRankDTO.players[i].social.portalId = profile.portalId;
                    fishAlbumRankDTO.players[i].social.level = int.Parse(fishAlbumRankDTO.players[i].level);
                }
            }

            GetElementByName<SlotsWheel>("swipe").UpdateSlots();
        });

        // The wheel is populated at once with the players as received; UpdateSlots in the callback
        // redraws them once social data is in.
        var wheel = GetElementByName<SlotsWheel>("swipe");

        wheel.PopulateScroll<RankingBestFishSlot>((index, wp) => {
            ((RankingBestFishSlot)wp).FillWithData(fishAlbumRankDTO.players[index]);
        }, fishAlbumRankDTO.players.Length);
    }
}
