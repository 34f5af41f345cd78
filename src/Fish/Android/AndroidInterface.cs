using System;

namespace Fish.Android
{
	/// <summary>
	/// The Android permission bridge (PermissionsSystem, PermissionsWindow, PermissionsElement).
	/// Declared from its callers; not written yet.
	/// </summary>
	public static class AndroidInterface
	{
		/// <summary>The known permissions. PermissionsSystem.RequiredPermissions reads two of them in a
		/// static initializer, so they are plain fields.</summary>
		public static class Permissions
		{
			public static readonly Permission GetAccounts;
			public static readonly Permission WriteExternalStorage;

			public static Permission getPermissionByName(string name)
			{
				throw new NotImplementedException();
			}
		}

		public static bool testPermission(Permission permission)
		{
			throw new NotImplementedException();
		}

		/// <summary>Asks for the permission; the answer comes back to the named GameObject.</summary>
		public static void grantPermission(Permission permission, string callbackObjectName)
		{
			throw new NotImplementedException();
		}
	}
}
