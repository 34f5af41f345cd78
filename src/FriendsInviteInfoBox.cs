/*
 * One friend row in the invite list: it keeps the friend's portal id and shows name and photo,
 * with the check state held in the panelCheck object's active flag instead of a field.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendsInviteInfoBox : WindowElement, IScroll<SocialPlayerProfile>
{

    public string PortalId { get; private set; }

    public void Init(SocialPlayerProfile friend, object[] args = null, System.Action callback = null)
    {
        PortalId = friend.id;
        GetElementByName<Text>("nameText").text = friend.getName();
        _.TextureManager.SetTexture(GetElementByName<Image>("avatarTexture"), friend.getPhotoURL());
    }

    public bool IsChecked
    {
        get { return GetElementByName("panelCheck").activeSelf; }
        set { GetElementByName("panelCheck").SetActive(value); }
    }

    public void onCheckboxClicked()
    {
        IsChecked = !IsChecked;
    }
}
