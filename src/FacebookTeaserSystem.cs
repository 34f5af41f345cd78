using _;

public class FacebookTeaserSystem : AGameSystem
{

    public void showTeaser()
    {
        _WindowsManager.OpenWindow<ConnectWithFacebookTeaser>().init();
    }

    public void connectWithFacebook()
    {
        LoginSystem.execAfterRestart += delegate () { _.getSystem<LoginSystem>().logIn(LoginSystem.FacebookPlatform); };
        GetSystem<LoginSystem>().restartGame();

    }

    public string getRewardAmt()
    {
        return string.Format("+{0}", FacebookPlugin.FacebookPlatform.connectFbReward);
    }
}
