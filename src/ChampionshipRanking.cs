/*
 * Ranking tab: shows the player's own row, then everyone else. Other people's names and avatars
 * come from social profiles, fetched by portal id before the list is built. SetMe runs before
 * SetOthers, and both read the same DTO. The own-profile request is stored so it can be cancelled
 * when the page is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JT;
using System.Linq;
using System.Collections.Generic;
using Future;

public class ChampionshipRanking : ChampionshipSubpage
{

    Future<SocialPlayerProfile> profileFuture;

    /// <summary>
    /// Holds only the people a profile was found for. fillSlot indexes into it, so the wheel is
    /// sized from its count.
    /// </summary>
    private List<PersonInChampionshipDTO> storageItems = new List<PersonInChampionshipDTO>();


    public override void FillWithData(ChampionshipDTO championshipInfo)
    {
        if (championshipInfo == null)
        {
            // A null DTO is rejected here, before SetMe reads info.me.
            throw new Exception("Championship info is null.");
        }

        SetMe(championshipInfo);
        SetOthers(championshipInfo);
    }

    private void SetOthers(ChampionshipDTO championshipInfo)
    {
        if (championshipInfo == null || championshipInfo.people == null)
        {
            throw new Exception("No championship info");
        }

        // Cleared before the async profile fetch, so filling the page a second time doesn't keep
        // the earlier rows.
        storageItems.Clear();
        List<string> portalIds = new List<string>(championshipInfo.people.Select((PersonInChampionshipDTO person) => { return person.portalId; }));

        _.GetSystem<LoginSystem>().GetProfiles(portalIds).then((List<SocialPlayerProfile> socialProfiles) =>
        {
            OnProfiles(championshipInfo, socialProfiles);
        });
    }

    private void OnProfiles(ChampionshipDTO championshipInfo, List<SocialPlayerProfile> socialProfiles)
    {
        // The reply may arrive after the page has been hidden; in that case nothing is filled.
        if (!gameObject.activeSelf) return;

        foreach (var pic in championshipInfo.people)
        {
            // People without a profile of matching id are left out of the list.
            var profile = socialProfiles.FirstOrDefault((SocialPlayerProfile t) => { return t.getId() == pic.portalId; });
            if (profile != null)
            {
                pic.avatarUrl = profile.getPhotoURL();
                pic.displayName = profile.getName();
                storageItems.Add(pic);
            }
        }

        SlotsWheel wheel = GetElementByName<SlotsWheel>("swipe");
        wheel.PopulateScroll<RankingBestFishSlot>(fillSlot, storageItems.Count, null);
    }

    private void SetMe(ChampionshipDTO championshipInfo)
    {
        PersonInChampionshipDTO me = championshipInfo.info.me;
        if (me == null)
        {
            GetElementByName("panelPlayer").SetActive(false);
        }
        else
        {
            // Name and avatar are set when the profile arrives; if the slot below is already
            // built from the same object, it is filled again.
            RankingBestFishSlot rbfs = null;
            profileFuture = _.GetSystem<LoginSystem>().getMyProfile().then((SocialPlayerProfile myProfile) =>
            {
                me.avatarUrl = myProfile.getPhotoURL();
                me.displayName = myProfile.getName();
                if (rbfs != null) rbfs.Init(me, new object[] { false });
            });
            rbfs = GetElementByName("playerContainer").AddSubWindow<RankingBestFishSlot>();
            rbfs.Init(me, new object[] { false });
        }
    }

    void OnDestroy()
    {
        // Cancels the own-profile request if SetMe made one.
        if (profileFuture != null) profileFuture.cancel();
    }

    private void fillSlot(int index, WindowElement slot)
    {
        ((RankingBestFishSlot)slot).Init(storageItems[index], null, null);
    }
}
