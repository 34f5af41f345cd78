/*
 * Builds two invite pages from one friend list and switches between them through a two-page tabs
 * panel: a top page with the first six friends and an all page sorted by name. Check states live
 * in each page's rows. Sending gathers the checked ids across both pages and passes at most 25 of
 * them, with the invitation text, to the Facebook platform request.
 */
using System.Collections.Generic;
using System.Linq;
using FacebookPlugin;

public class FacebookFriendsInvite : WindowComponent
{
    private const int NUM_OF_TOP_FRIENDS = 6;
    private List<FriendsInvitePage> friendsPages;
    private TabsPanel tabsPanel;

    public void fillWithData(List<SocialPlayerProfile> friends)
    {
        friendsPages = new List<FriendsInvitePage>();
        for (int i = 0; i < 2; i++)
        {
            FriendsInvitePage page = gameObject.GetElementByName("pageContent").AddSubWindow<FriendsInvitePage>();
            // Order matters: getTopFriends copies the first six in the incoming order before
            // sortFriends sorts the caller's list in place.
            page.fillWithData(i == 0 ? getTopFriends(friends) : sortFriends(friends));
            friendsPages.Add(page);
        }

        tabsPanel = new TabsPanel(2);
        tabsPanel.OnCurrentPageChanged += setPage;

        onTopClick();
    }

    public void onSendClicked()
    {
        // A friend checked on both pages appears twice, since SelectMany keeps duplicates and Take
        // counts each of them.
        List<string> checkedFriends = friendsPages.SelectMany(page => page.checkedFriends()).Take(25).ToList();
        // The cast throws if the current platform isn't a FacebookPlatform.
        FacebookPlatform friendsPlatform = (FacebookPlatform) _.GetSystem<LoginSystem>().CurrentPlatform;
        friendsPlatform.request(GetLockit("facebookInvitationMessage"), checkedFriends);
    }

    public void onTopClick()
    {
        tabsPanel.currentPage = 0;
    }

    public void onAllClick()
    {
        tabsPanel.currentPage = 1;
    }

    public void onSelectAllClicked()
    {
        bool isChecked = !gameObject.GetElementByName("panelCheckAll").activeSelf;
        gameObject.GetElementByName("panelCheckAll").SetActive(isChecked);

        foreach (FriendsInvitePage page in friendsPages)
        {
            page.onSelectAll(isChecked);
        }
    }

    private List<SocialPlayerProfile> getTopFriends(List<SocialPlayerProfile> friends)
    {
        return friends.Take(NUM_OF_TOP_FRIENDS).ToList();
    }

    private List<SocialPlayerProfile> sortFriends(List<SocialPlayerProfile> friends)
    {
        friends.Sort((friend1, friend2) => { return friend1.getName().CompareTo(friend2.getName()); });
        return friends;
    }

    public void setPage()
    {
        gameObject.GetElementByName("pageContent").HideChildren();
        friendsPages[tabsPanel.currentPage].gameObject.SetActive(true);
    }

    protected virtual void OnDestroy()
    {
        if (tabsPanel != null)
        {
            tabsPanel.OnCurrentPageChanged -= setPage;
        }
    }
}
