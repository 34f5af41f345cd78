using UnityEngine;
using JS;

/// <summary>
/// On initial data, disables itself when the profile's tutorial flag is false. Otherwise, including
/// when the profile is null, it opens the tutorial window.
/// </summary>
public class TutorialSystem : AGameSystem {
	
	public Sprite[] tutorialImages;
	
	[SubscribeTo(typeof(InitialDataDTO))]
	public void onInitalData(BRARIMEX.MessageType mt,InitialDataDTO msg, Data json = null, System.Object data = null) {
		if(msg.profile != null && !msg.profile.tutorial) {
			enabled = false;
			return;
		}
		@_.WindowsManager.OpenWindow<TutorialWindow>();
	}
}
