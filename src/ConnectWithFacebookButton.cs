using _;
using UnityEngine;
using UnityEngine.UI;

public class ConnectWithFacebookButton : WindowComponent
{
    public void Start()
    {
        GetElementByName<Text>("textConnectFb").text = string.Format("{0} {1}!", GetSystem<FacebookTeaserSystem>().getRewardAmt(), getLockit("gold.name"));
    }

    public void showTeaser()
    {
        GetSystem<LoginSystem>().showTeaser();
    }

    public void loginFb()
    {
        GetSystem<FacebookTeaserSystem>().connectWithFacebook();
    }
}
