/*
 * Makes this button show the Facebook-connect reward and passes its clicks to
 * FacebookTeaserSystem. With a reward of 100, Start writes "+100", then the gold name, then "!".
 */
using static _;
using UnityEngine;
using UnityEngine.UI;

public class ConnectWithFacebookButton : WindowComponent
{
    public void Start()
    {
        GetElementByName<Text>("textConnectFb").text = string.Format("{0} {1}!", GetSystem<FacebookTeaserSystem>().getRewardAmt(), GetLockit("gold.name"));
    }

    public void showTeaser()
    {
        GetSystem<FacebookTeaserSystem>().showTeaser();
    }

    public void loginFb()
    {
        GetSystem<FacebookTeaserSystem>().connectWithFacebook();
    }
}
