/*
 * Game system behind the Facebook teaser. It opens the teaser window and formats the reward as
 * "+N". To connect, it adds a Facebook login to LoginSystem.execAfterRestart and then calls
 * RestartGame.
 */
using static _;

public class FacebookTeaserSystem : AGameSystem
{

    public void showTeaser()
    {
        WindowsManager.OpenWindow<ConnectWithFacebookTeaser>().Init();
    }

    public void connectWithFacebook()
    {
        LoginSystem.execAfterRestart += delegate () { _.GetSystem<LoginSystem>().LogIn(LoginSystem.FacebookPlatform); };
        GetSystem<LoginSystem>().RestartGame();

    }

    public string getRewardAmt()
    {
        return string.Format("+{0}", FacebookPlugin.FacebookPlatform.connectFbReward);
    }
}
