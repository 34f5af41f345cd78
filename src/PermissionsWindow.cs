/*
 * Lists the permissions still to grant. Each row and click requests a grant with this window's
 * game object name as the callback target, and requestCallback shrinks the list as grants succeed.
 */
using UnityEngine;
using System.Collections.Generic;

using Fish.Android;

public class PermissionsWindow : WindowComponent {
	IList<Permission> permissionsToGrant;

	void load() {
		SlotsWheel sd = GetElementByName<SlotsWheel>("scroll");
		sd.PopulateScroll<PermissionsElement>(delegate(int idx, WindowElement wc ) {
			((PermissionsElement)wc).init(permissionsToGrant[idx], gameObject.name);
		}, permissionsToGrant.Count);
	}

	public void init(IList<Permission> notGrantedPermissions) {
		permissionsToGrant = notGrantedPermissions;
		load();
	}

	public void onClick(int idx) {
		AndroidInterface.grantPermission(permissionsToGrant[idx], gameObject.name);
	}

	/// <summary>
	/// Expects "status:permissionName". On "Success" the permission is removed from the list. The
	/// window then closes if none remain, or the scroll is rebuilt otherwise. Any other status
	/// leaves the list unchanged, and a string without exactly one colon throws.
	/// </summary>
	void requestCallback(string result) {
		string[] splitResult = result.Split(':');
		if (splitResult.Length != 2) {
			throw new System.Exception("Invalid number of arguments passed to permission request callback!");
		}
		if (splitResult[0] == "Success") {
			permissionsToGrant.Remove(AndroidInterface.Permissions.getPermissionByName(splitResult[1]));
			if (permissionsToGrant.Count == 0) {
				@_.WindowsManager.CloseWindow<PermissionsWindow>();
			} else {
				load();
			}
		}
	}

	/// <summary>
	/// Empty override: the back button does nothing in this window.
	/// </summary>
	public override void onBackClick(){}
}
