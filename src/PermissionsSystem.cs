/*
 * Checks the two required Android permissions, account access and external storage writing, and
 * opens a PermissionsWindow listing those not yet granted. testForAndroidPermissions returns that
 * window, or null when every permission is already granted.
 */
using UnityEngine;
using System.Collections.Generic;

using Fish.Android;

public class PermissionsSystem : AGameSystem {
	public static readonly Permission[] RequiredPermissions = new [] {
		AndroidInterface.Permissions.GetAccounts,
    AndroidInterface.Permissions.WriteExternalStorage
  };
	public event OnWindowClose onClosed;

  /*
	 * Opens permissions window if the user didn't accept all of the required permissions back then.
	 */
	public PermissionsWindow testForAndroidPermissions() {
		PermissionsWindow window = null;
		IList<Permission> notGrantedPermissions = new List<Permission>();
		foreach (Permission permission in RequiredPermissions) {
			if (!AndroidInterface.testPermission(permission)) {
				notGrantedPermissions.Add(permission);
			}
		}
		if (notGrantedPermissions.Count > 0) {
			window = @_.WindowsManager.OpenWindow<PermissionsWindow>();
			window.init(notGrantedPermissions);
		}
		return window;
	}
}
