/*
 * One leaderboard row that shows a player's name, picture, club, flag, level, place and optional
 * points, with an action button and avatar and club buttons. Each Init variant combines the shared
 * setters for its mode: blackjack event ranking, a blackjack table result, or a lottery winner.
 * Listeners are cleared before new ones are added, so a row can be re-initialised for another
 * player without earlier handlers stacking.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class RankingSlot : WindowElement
{
    
    [SerializeField] Image placeRibbon;
    [SerializeField] Image pointsImage; 
    [SerializeField] Text placeText;
    [SerializeField] Text pointsText;
    [SerializeField] Text playerNameText;
    [SerializeField] Image playerPicture;
    [SerializeField] GameObject clubInfoObject;
    [SerializeField] Image clubIcon;
    [SerializeField] Text clubName;
    [SerializeField] InjectPrefab buttonPrefab;
    [SerializeField] Button avatarButton;
    [SerializeField] Image flag;
    [SerializeField] Image levelBg;
    [SerializeField] Text level;
    [SerializeField] GameObject flagObject;
    [SerializeField] GameObject pointsObject;
    [SerializeField] Button clubButton;

    /// <summary>
    /// Club id captured by PlugInButtons(PersonDTO) for the club button's handler.
    /// </summary>
    private int? clubId;

    /// <summary>
    /// Shows the place as visible text with no ribbon and the score with the chip sprite; the
    /// reward button appears only when asked for.
    /// </summary>
    public void InitForBlackJackRanking(PersonDTO player, bool showRewardButton)
    {
        SetPlayerData(player);
        SetClubInfo(player.clubInfo);
        SetCountry(player.countryCode);
        SetLevel(player.level);

        if(showRewardButton)
        {
            SetButton(ButtonIcon.Badge, () =>
            {
                _.WindowsManager.OpenWindow<BlackjackEventRewardPopUp>().Init(player.reward);
            });
        }
        else
        {
            HideButton();
        } 

        SetPlace(player.place.ToString(), true, false);
        SetPoints(true, player.score, _.GetSystem<GraphicsSystem>().GetCurrencySprite(Currency.EditorCurrency.Chip));
    }

    /// <summary>
    /// The info button opens the personal blackjack result; the place is only touched when one is
    /// given, so a null place leaves whatever the row showed before.
    /// </summary>
    public void InitForBlackjack(PlayerBlackjackEntry person, string place = null, bool showRibbon = false, bool didSurrender = false)
    {
        SetPlayerData(person);
        SetClubInfo(person.clubInfo);
        SetLevel(person.level);
        SetCountry(person.countryCode);

        SetButton(ButtonIcon.Info, () =>
        {
            _.WindowsManager.OpenWindow<BlackjackPersonalResult>().Init(person, didSurrender);
        });

        if (place != null)
        {
            SetPlace(place, true, showRibbon);
        }

        SetPoints(false); // not to show points for blackjack
    }

    public void InitForLotteryRanking(PlayerAvatarDTO player, Currency currency)
    {
        SetPlayerData(player);
        // Place text is hidden and the ribbon for "1" is shown, so every lottery row carries the
        // same ribbon.
        SetPlace("1", false, true);
        SetClubInfo(player.clubInfo);
        SetLevel(player.level);
        SetPoints(false);
        SetCountry(player.countryCode);

        

        avatarButton.onClick.RemoveAllListeners();
        avatarButton.onClick.AddListener(() => { _.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(player.portalId); });

        
        // A local copy, separate from the clubId field, captured by the club handler; with no club
        // the button does nothing on click.
        int? clubId = player.clubInfo != null ? (int?)player.clubInfo.id : null;
        clubButton.onClick.RemoveAllListeners();
        clubButton.onClick.AddListener(() => {
            if (clubId != null)
            {
                _.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther(clubId.Value));
            }
            
        });
        
        
        // The badge button opens this player's lottery reward for the given currency.
        SetButton(ButtonIcon.Badge, () => {
            _.WindowsManager.OpenWindow<LotteryRewardedAvatar>().Init(player, currency);    
        });
    }
    
        
    void SetPlayerData(string name, string photo)
    {
        playerNameText.text = name;

        // A null or empty photo leaves the previous picture in place.
        if (!String.IsNullOrEmpty(photo))
        {
            _.TextureManager.SetTexture(playerPicture, photo);
        }
    }

    /// <summary>
    /// The ribbon sprite is looked up by the place string itself, e.g. "1".
    /// </summary>
    public void SetPlace(string place, bool showPlace, bool showRibbon)
    {
        placeText.gameObject.SetActive(showPlace);
        placeText.text = place;
        placeRibbon.enabled = showRibbon;

        if (showRibbon)
        {
            placeRibbon.sprite = _.GetSystem<GraphicsSystem>().GetRankingRibbon(place);
        }
    }

    void SetPoints(bool show, long score = 0, Sprite sprite = null)
    {
        // Rows without a points object skip points entirely.
        if (pointsObject == null) return;
        if (show)
        {
            pointsObject.SetActive(true);
            pointsText.text = score.ToString();
            if(sprite != null)
            {
                pointsImage.sprite = sprite;
            }
        }
        else
        {
            pointsObject.SetActive(false);
        }
    }

    public void SetLevel(string lvl)
    {
        // Checks the level Text field, not the argument: without one, the level background is
        // hidden and lvl is ignored.
        if(level == null)
        {
            levelBg.gameObject.SetActive(false);
            return;
        }
        level.text = lvl;
    }

    public void SetCountry(string countryCode)
    {
        // A null or empty code hides the flag object; any other code sets the flag sprite.
        if(countryCode != null && countryCode != string.Empty)
        {
            flag.sprite = _.GetSystem<GraphicsSystem>().GetCountryFlag(countryCode);
        } else
        {
            flagObject.SetActive(false);
        }
        
    }
    public void SetPlayerData(PlayerAvatarDTO player)
    {
        // The name is always written; the picture changes only when a photo URL is present.
        SetPlayerData(player.social.getName(), player.social.getPhotoURL());
    }

    /// <summary>
    /// Shows the place either as a ribbon or as text: with a ribbon the text is left unchanged, and
    /// this overload never toggles the text's visibility.
    /// </summary>
    public void SetPlace(string place, bool showRibbon)
    {
        placeRibbon.enabled = showRibbon;

        if (showRibbon)
        {
            placeRibbon.sprite = _.GetSystem<GraphicsSystem>().GetRankingRibbon(place);
        }
        else
        {
            placeText.text = place;
        }
    }

    public void SetClubInfo(ClubInfoDTO clubInfo)
    {
        if (clubInfo != null)
        {
            clubInfoObject.SetActive(true);
            _.TextureManager.SetTexture(clubIcon, clubInfo.symbol.url);
            clubName.text = clubInfo.name;
        }
        else
        {
            clubInfoObject.SetActive(false);
        }
    }

    public void SetButton(ButtonIcon icon, UnityEngine.Events.UnityAction action)
    {
        // Rows without a button prefab ignore the call.
        if (buttonPrefab == null) return;
        buttonPrefab.gameObject.SetActive(true);
        GameObject instance = buttonPrefab.injectedInstance;
        instance.GetElementByName<Image>("image").sprite = _.GetSystem<GraphicsSystem>().GetButtonSprite(icon);
        Button button = buttonPrefab.GetComponentFromInstance<Button>();
        // Clearing first drops handlers added by earlier calls, so reusing the row does not stack
        // them.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    public void HideButton()
    {
        buttonPrefab.gameObject.SetActive(false);
    }

    public void PlugInButtons(PersonDTO person)
    {
        avatarButton.onClick.RemoveAllListeners();
        avatarButton.onClick.AddListener(() => { _.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(person.portalId); });

        // Without a club, the club button keeps its earlier listeners and the clubId field keeps
        // its earlier value.
        if (person.clubInfo != null)
        {
            clubId = person.clubInfo.id;
            clubButton.onClick.RemoveAllListeners();
            clubButton.onClick.AddListener(() => {
                if (clubId != null)
                {
                    _.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther(clubId.Value));
                }

            });
        }
    }
    public void PlugInButtons(int? idOfClub, string portalId)
    {
        avatarButton.onClick.RemoveAllListeners();
        avatarButton.onClick.AddListener(() => { _.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(portalId); });

        // With a null club id, the club button's listeners are left as they were.
        if (idOfClub != null)
        {
            clubButton.onClick.RemoveAllListeners();
            clubButton.onClick.AddListener(() => {
                if (idOfClub != null)
                {
                    _.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextOther(idOfClub.Value));
                }
            });
        }
    }
}
