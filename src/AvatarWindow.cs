/*
 * Fills an avatar widget with picture, level badge, country flag and points, and opens profile
 * categories for the stored portalId when its button is clicked. The overloads for an AvatarInfo,
 * a competitor entry or a portalId all end in the main Init. The portalId overload fetches the
 * profile asynchronously first. The main Init hides the level and flag panels first and shows them
 * again only when there is data for them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FacebookPlugin;

public class AvatarWindow : WindowElement
{
    private string PortalId;

    public void Init(string avatarUrl, int level, string country, string portalId, int pointsEarned = -1,
        bool myAvatar = false, bool clickable = true)
    {
        // An empty portalId is only logged; the widget still fills, and the button later opens
        // profile categories with that value.
        if (string.IsNullOrEmpty(portalId))
        {
            Debug.LogError("portalId is null :(");
        }

        PortalId = portalId;
        
        if (!string.IsNullOrEmpty(avatarUrl))
        {
            _.TextureManager.SetTexture(gameObject.GetElementByName<Image>("avatarImg"), avatarUrl);
        }

        gameObject.GetElementByName<Button>("btn").interactable = clickable;
        gameObject.GetElementByName("panelLevel").SetActive(false);
        if (level > 0)
        {
            GetElementByName("panelLevel").SetActive(true);
            GetText("textLevel").text = level.ToString();
        }

        gameObject.GetElementByName("panelFlag").gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(country))
        {
            gameObject.GetElementByName("panelFlag").gameObject.SetActive(true);
            Sprite flag = _.GetSystem<GraphicsSystem>().GetCountryFlag(country);
            Image flagIcon = gameObject.GetElementByName<Image>("panelFlag");
            // flagIcon is the Image on panelFlag itself, so a missing sprite hides the panel that
            // was just shown.
            if (flag == null)
            {
                flagIcon.gameObject.SetActive(false);
            }
            else
            {
                flagIcon.sprite = flag;
            }
        }

        if (pointsEarned >= 0)
        {
            gameObject.GetElementByName("panelWeight").SetActive(true);
            // For example, 120 points gives "120 " followed by the pts lockit text.
            GetText("textWeight").text = pointsEarned + " " + GetLockit("pts");
        }
        else
        {
            gameObject.GetElementByName("panelWeight").SetActive(false);
        }
    }
    
    public void Init (AvatarInfo avatarInfo)
    {
        if (avatarInfo == null)
        {
            return;
        }
        
        Init(avatarInfo.photoUrl, avatarInfo.level, avatarInfo.country, avatarInfo.portalId, avatarInfo.pointsEarned,
            avatarInfo.myAvatar);
    }

    public void InitCompetitor(PlayerBlackjackEntry player, bool myAvatar = false)
    {
        if (player.social == null)
        {
            return;
        }
        
        // level is a string here and Int32.Parse throws on text that isn't a number; points go in
        // as -1, so that panel stays hidden.
        Init(player.social.getPhotoURL(), Int32.Parse(player.level), player.countryCode, player.portalId, -1, myAvatar, false);
    }

    internal void Init(string portalId)
    {
        // The profile arrives later through the promise; a null profile leaves the widget as it
        // was.
        _.GetSystem<LoginSystem>().GetProfile(portalId).then(this, (profile) => {
            if (profile == null) {
                return;
            }
            Init(profile[0].getPhotoURL(), profile[0].level, profile[0].countryCode, portalId, -1, false, true);
        });
    }
    
    public void onBtnClick()
    {
        _.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(PortalId, null);
    }
}
