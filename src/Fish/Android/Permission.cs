namespace Fish.Android
{
	/// <summary>
	/// One Android permission; PermissionsElement shows its lockit key's text.
	/// Declared from its callers; not written yet.
	/// </summary>
	public class Permission
	{
		public string lockit;
	}
}
