/*
 * View holding the text and connect button that ConnectWithFacebookController fills.
 */
using UnityEngine.UI;

public class ConnectWithFacebookView : WindowElement
{
	public Text Text;

	public Button ConnectButton;
}
