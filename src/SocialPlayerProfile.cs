/// <summary>
/// Plain profile record filled by JSON deserialisation. portalId, photoURL and displayName read and
/// write the same fields as id, avatar and name. Each getter's second check therefore reads the
/// field already tried. getPhotoURL and getName give an empty string when unset, and getId gives
/// null.
/// </summary>
public class SocialPlayerProfile
{
	public string id;
	public string avatar;
	public string name;
	public string countryCode;
	public int level;
	public bool isFbUser;
	public bool wantsToBeFriend;

	public string portalId
	{
		get { return id; }
		set { id = value; }
	}

	public string photoURL
	{
		get { return avatar; }
		set { avatar = value; }
	}

	public string displayName
	{
		get { return name; }
		set { name = value; }
	}


	public string getPhotoURL()
	{
		if (!string.IsNullOrEmpty(photoURL)) return photoURL;
		if (!string.IsNullOrEmpty(avatar)) return avatar;
		return string.Empty;
	}

	public string getName()
	{
		if (!string.IsNullOrEmpty(displayName)) return displayName;
		if (!string.IsNullOrEmpty(name)) return name;
		return string.Empty;
	}

	public string getId()
	{
		if (!string.IsNullOrEmpty(id)) return id;
		if (!string.IsNullOrEmpty(portalId)) return portalId;
		return null;
	}
}
