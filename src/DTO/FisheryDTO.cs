/// <summary>
/// One fishery: place on the map, fish, licences and requirements, sounds, water animation, and
/// the current and next content (part of day).
/// </summary>
public class FisheryDTO
{
	public class FisheryAnimationDTO
	{
		public float speed;
		public float size;
		public float height;
		public string mask_url;
	}

	public class AnimationDTO
	{
		public FisheryAnimationDTO mobile;
	}

	public class FisheryContentDTO
	{
		public string name;
		public string icon;
		public string image;
		public string thumb;

		private float _arrival;
		/// <summary>
		/// Sent as seconds from now; kept as the Time.unscaledTime at which the content arrives.
		/// </summary>
		public float arrival
		{
			get { return _arrival; }
			set { _arrival = UnityEngine.Time.unscaledTime + value; }
		}
	}

	public int id;
	public string id_str;
	public string name;
	public string img_url;
	public float x;
	public float y;
	public int level;
	public int levelGold;
	public int vehicle;
	public bool playerNeedLevel;
	public bool activeForPlayer;
	public bool hasManyContents;
	public ShopItemDTO[] fishes = new ShopItemDTO[0];
	public int[] licences = new int[0];
	public string[] fishType = new string[0];
	public string[] sounds = new string[0];
	public AnimationDTO animation;
	public FisheryContentDTO currentContent;
	public FisheryContentDTO closestContent;
}
