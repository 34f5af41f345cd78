using UnityEngine.Events;
using UnityEngine.UI;

using Fish.Android;

public class PermissionsElement : WindowComponent {
	public void init(Permission permission, string callbackObjectName) {
		getText("textPermission").text = getLockit(permission.lockit);

		// callbackObjectName names the GameObject that receives the grant result.
		this.GetElementByName<Button>("requestPermission").onClick.AddListener(delegate() {
			AndroidInterface.grantPermission(permission, callbackObjectName);
		});
	}
}
