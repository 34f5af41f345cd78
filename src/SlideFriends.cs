/*
 * Builds the friends list: the player's own avatar panel plus a scroll of friend slots and
 * add-friend buttons. updateFriendsSlide, called from Start once the up and down buttons are
 * found, clears both panels and requests data through futures; setMyAvatar and onGetFriends fill
 * the panels when the data arrives. currentHeight sums every added slot, so addButtonsAddFriends
 * can pad the list until it fills "swipe". onSwipe toggles the up and down buttons.
 */
using System;
using System.Collections.Generic;
using Valdavio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  Класс для списка друзей справа
/// </summary>
public class SlideFriends : WindowComponent
{
    public static int spacing = 5;	// отступ для слотов
    public static int slotHeight = 92;	// высота слота

    private int currentHeight;		// текущая высота списка
    private GameObject top;			// кнопка "вверх"
    private GameObject down;		// кнопка "вниз"

    /// <summary>
    /// Kept so OnDestroy can cancel them if the window closes before they complete.
    /// </summary>
    private Future<SocialPlayerProfile> myProfileFuture;
    private Future<List<SocialPlayerProfile>> friendsFuture;

    public AvatarNew myAvatar;	// аватарка профиля

    //------------------------------------------------------------------------------------------------
    // обновление списка друзей
    private void onGetFriends(List<SocialPlayerProfile> socialProfiles)
    {
        List<FriendsSlotInfo> list = new List<FriendsSlotInfo>();
        foreach (var socialProfile in socialProfiles)
        {
            // A profile whose id matches no portalId in _.Model.Friends is skipped.
            var friend = System.Array.Find(_.Model.Friends, (friendDto) => {
                return friendDto.portalId == socialProfile.id;
            });
            if (friend != null)
            {
                // friend.level goes through int.Parse, so a non-numeric level throws here, unlike
                // pointsEarned in setMyAvatar.
                list.Add(new FriendsSlotInfo(typeof(AvatarNew), new AvatarInfo(
                    socialProfile.getPhotoURL(),
                    int.Parse(friend.level),
                    friend.countryCode,
                    socialProfile.id,
                    friend.pointsEarned
                    , false
                    , _.GetSystem<LoginSystem>().CurrentPlatform is FacebookPlugin.FacebookPlatform
			), null)
                );
            }
        }

        ScrollBehaviour sb = GetComponent<ScrollBehaviour>();
        // Sorts ascending by pointsEarned, so a friend with 10 points comes before one with 50.
        list.Sort((slot1, slot2) => slot1.avatarInfo.pointsEarned.CompareTo(slot2.avatarInfo.pointsEarned));
        sb.PopulateScroll<FriendsSlideSlot, FriendsSlotInfo>(list, null);

        // Each slot counts slotHeight + spacing, 97 by default, so three friends add 291.
        currentHeight += (slotHeight + spacing) * list.Count;

        addButtonsAddFriends();

        // top is assigned only in Start, so this callback relies on Start having run.
        top.SetActive(false);		// делаем ненажимаемой кнопку "вверх"
    }

	//------------------------------------------------------------------------------------------------
	// добавление в список друзей кнопок "добавить друга"
	private void addButtonsAddFriends()
    {
        ScrollBehaviour sb = GetComponent<ScrollBehaviour>();

        // добавляем кнопки с наградами за добавление друга
        int count = _.Model.NewFriendRewards.Length;

        // Counts down, so rewards are added from the last array element to the first; an empty
        // array adds none.
        while (count-- > 0)
        {
            sb.AddSingleSlot<FriendsSlideSlot, FriendsSlotInfo>(new FriendsSlotInfo(typeof(ButtonAddFriendRewarded),
                null, _.Model.NewFriendRewards[count]), null);

            currentHeight += slotHeight + spacing;
        }
        // One plain add-friend button always follows the rewarded ones.
        sb.AddSingleSlot<FriendsSlideSlot, FriendsSlotInfo>(new FriendsSlotInfo(typeof(ButtonAddFriend), null, null), null);

        // Example: with a swipe height of 500 and 291 used by friends, one reward and this button
        // bring the total to 485, so the loop below adds one more button and ends at 582.
        currentHeight += slotHeight + spacing;

        // заполняем место до низа окошком друзей
        while (currentHeight < GetElementByName("swipe").GetComponent<RectTransform>().GetHeight())
        {
            sb.AddSingleSlot<FriendsSlideSlot, FriendsSlotInfo>(new FriendsSlotInfo(typeof(ButtonAddFriend), null, null),
                null);

            currentHeight += slotHeight + spacing;
        }
    }

    //------------------------------------------------------------------------------------------------
    // вывод "мой профиль"
    private void setMyAvatar(SocialPlayerProfile stats)
    {
        // Without a loaded profile nothing is drawn and no subscription is made.
        if (_.Model.Profile == null)
            return;

        GetElementByName<Text>("textPlayerName").text = stats.getName();

        int points;
        // pointsEarned is a string, and a value that does not parse becomes 0.
        myAvatar = _.GetSystem<WindowSystem>().AddAvatar<AvatarNew>(GetElementByName("panelAvatarSlot"),
                                       stats.getPhotoURL(), _.Model.Profile.level,
                                       stats.countryCode, stats.id,
                                       Int32.TryParse(_.Model.Profile.pointsEarned, out points) ? points : 0,
                                       true);

        // Subscribes updateMySlide so later profile changes refresh the avatar's level.
        PlayerProfileSystem.OnProfileChanged += updateMySlide;
    }

    //------------------------------------------------------------------------------------------------
    // обновление слота "мой профиль"
    public void updateMySlide()
    {
        if (myAvatar != null && myAvatar.gameObject.activeInHierarchy)
            myAvatar.updateLevel(_.Model.Profile.level);
    }

    //------------------------------------------------------------------------------------------------
    // нажатие на "мой профиль"
    public void onPlayerProfileClick()
    {
        _.GetSystem<ProfileCategoriesSystem>().OpenProfileCategories(_.GetSystem<LoginSystem>().portalId);
    }

    //------------------------------------------------------------------------------------------------
    ///  обновление списка друзей
    public void updateFriendsSlide()
    {
        // When not logged in, both panels are left as they are.
        if (!_.GetSystem<LoginSystem>().IsLoggedIn)
            return;

        // Reset so the padding in addButtonsAddFriends measures only the slots added by this
        // refresh.
        currentHeight = 0;

        ((VerticalLayoutGroup)GetElementByName<VerticalLayoutGroup>("swipePanel")).spacing = spacing;

        // обновляем панельку про игрока
        GetElementByName("panelAvatarSlot").RemoveChildren();
        myProfileFuture = _.GetSystem<LoginSystem>().getMyProfile().then((socialPlayer) => setMyAvatar(socialPlayer));

        // обновляем список друзей
        GetElementByName("swipePanel").RemoveChildren();
        friendsFuture = _.GetSystem<LoginSystem>().getFriends().then(onGetFriends);
    }

    protected virtual void Start()
    {
        top = GetElementByName("top");
        down = GetElementByName("down");

        updateFriendsSlide();
    }

    private void OnDestroy()
    {
        PlayerProfileSystem.OnProfileChanged -= updateMySlide;
        PlayerProfileSystem.OnProfileChanged -= updateFriendsSlide;

        // The futures stay null until updateFriendsSlide has passed its login check.
        if (myProfileFuture != null)
            myProfileFuture.cancel();

        if (friendsFuture != null)
            friendsFuture.cancel();
    }

    //------------------------------------------------------------------------------------------------
    // изменение положения списка друзей
    public void onSwipe(Vector2 v)
    {
        // A v.y within 0.00001 of 1 hides the up button, and the tolerance absorbs float error at
        // the end.
        if (Math.Abs(1 - v.y) < 0.00001)
            top.SetActive(false);
        else
            top.SetActive(true);

        // Likewise, a v.y near 0 hides the down button; between the ends both buttons are shown.
        if (Math.Abs(v.y) < 0.00001)
            down.SetActive(false);
        else
            down.SetActive(true);
    }
}
