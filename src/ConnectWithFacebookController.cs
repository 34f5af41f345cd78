/*
 * Binds a view's text and connect button to one of four Facebook login actions, chosen by the
 * Action given to the constructor. The static helpers show the teaser, log in directly and restart
 * the posttutorial, or restart the game and log in afterwards; LateLogin calls LateLogIn.
 */
using System;

public class ConnectWithFacebookController
{
	public enum Action
	{
		RestartAndConnectFb,
		ConnectFb,
		ShowTeaser,
		LateConnectFb
	}

	public ConnectWithFacebookController(ConnectWithFacebookView view, string text, ConnectWithFacebookController.Action action)
	{
		view.Text.text = text;
		view.ConnectButton.onClick.RemoveAllListeners();
		view.ConnectButton.onClick.AddListener(delegate
		{
			switch (action)
			{
			case Action.ShowTeaser:
				ShowTeaser();
				break;
			case Action.ConnectFb:
				this.CheckVersion();
				Login();
				break;
			case Action.RestartAndConnectFb:
			// Any value outside the enum also takes the restart-and-login path.
			default:
				this.CheckVersion();
				RestartAndLogin();
				break;
			case Action.LateConnectFb:
				this.CheckVersion();
				this.LateLogin();
				break;
			}
		});
	}

	private void CheckVersion()
	{
		if (_.BuildParams != BuildData.FishFb)
		{
			return;
		}
	}

	public static void RestartAndLogin()
	{
		// The login handler is added to execAfterRestart before RestartGame is called.
		LoginSystem.execAfterRestart += delegate
		{
			_.GetSystem<LoginSystem>().LogIn(LoginSystem.FacebookPlatform);
		};
		_.GetSystem<LoginSystem>().RestartGame();
	}

	public static void ShowTeaser()
	{
		_.WindowsManager.OpenWindow<ConnectWithFacebookTeaser>(false).Init();
	}

	public static void Login()
	{
		_.GetSystem<LoginSystem>().LogIn(LoginSystem.FacebookPlatform);
		_.GetSystem<PosttutorialSystem>().Restart();
	}

	public void LateLogin()
	{
		_.GetSystem<LoginSystem>().LateLogIn(LoginSystem.FacebookPlatform);
	}
}
