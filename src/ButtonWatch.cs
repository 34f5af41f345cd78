/*
 * Opens the debug window only if none is open. The DevOverlay object found in Awake is hidden
 * while the window shows and is re-enabled when the window closes.
 */
using UnityEngine;

public class ButtonWatch : MonoBehaviour {

	GameObject devPanel;
	// Use this for initialization
	public void Awake () {
		devPanel = GameObject.Find("DevOverlay");
	}
	
	public void onClick () {
		if(@_.WindowsManager.GetWindow<DebugWindow>() == null){
			DebugWindow dw = @_.WindowsManager.OpenWindow<DebugWindow>() ;
			dw.OnClosed += delegate {
				devPanel.SetActive(true);
			};
			dw.Init();
			devPanel.SetActive(false);
		}
	}

}
