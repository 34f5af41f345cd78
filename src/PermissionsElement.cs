/*
 * One row in the permissions list. It shows the permission's lockit text. On button click it asks
 * Android to grant the permission, with the result reported to the named callback object.
 */
using UnityEngine.Events;
using UnityEngine.UI;

using Fish.Android;

public class PermissionsElement : WindowElement {
	public void init(Permission permission, string callbackObjectName) {
		GetText("textPermission").text = GetLockit(permission.lockit);

		this.GetElementByName<Button>("requestPermission").onClick.AddListener(delegate() {
			AndroidInterface.grantPermission(permission, callbackObjectName);
		});
	}
}
