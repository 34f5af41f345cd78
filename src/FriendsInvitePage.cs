/*
 * Scrolling page of invite rows for a friend list, filled by the SlotsWheel through fillSlot, with
 * helpers that set or read the checks on the rows that exist under swipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsInvitePage : WindowElement
{
    List<SocialPlayerProfile> friends;

    public void fillWithData(List<SocialPlayerProfile> friends)
    {
        this.friends = friends;
        SlotsWheel swipe = GetComponent<SlotsWheel>();
        // fillSlot indexes the stored list, so friends must be set before the wheel fills slots.
        swipe.PopulateScroll<FriendsInviteInfoBox>(fillSlot, friends.Count);
    }

    private void fillSlot(int index, WindowElement _slot)
    {
        FriendsInviteInfoBox slot = _slot as FriendsInviteInfoBox;
        slot.Init(friends[index]);
    }

    public void onSelectAll(bool isChecked)
    {
        GameObject swipe = GetElementByName("swipe");
        foreach (Transform child_transform in swipe.transform)
        {
            child_transform.GetComponent<FriendsInviteInfoBox>().IsChecked = isChecked;
        }
    }

    public List<string> checkedFriends()
    {
        List<string> result = new List<string>();
        GameObject swipe = GetElementByName("swipe");
        // Only rows present as children of swipe are read, so a friend without a row is never
        // returned.
        foreach (Transform child_transform in swipe.transform)
        {
            if (child_transform.GetComponent<FriendsInviteInfoBox>().IsChecked)
            {
                result.Add(child_transform.GetComponent<FriendsInviteInfoBox>().PortalId);
            }
        }

        return result;
    }
}
