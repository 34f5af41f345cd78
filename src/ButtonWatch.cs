using UnityEngine;

public class ButtonWatch : MonoBehaviour {

	GameObject devPanel;
	// Use this for initialization
	public void Awake () {
		devPanel = GameObject.Find("DevOverlay");
	}
	
	public void onClick () {
		// Only one DebugWindow is opened at a time. The DevOverlay stays hidden while it is open
		// and comes back when it closes.
		if(@_._WindowsManager.getWindow<DebugWindow>() == null){
			DebugWindow dw = @_._WindowsManager.OpenWindow<DebugWindow>() ;
			dw.onClosed += delegate(WindowComponent wc) {
				devPanel.SetActive(true);
			};
			dw.init();
			devPanel.SetActive(false);
		}
	}

}
