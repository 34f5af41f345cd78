/// <summary>
/// Something a reward window can show as one slot: an image, a name, a description and an amount.
/// The image comes through one cached loader, so a subclass may set its sprite directly.
/// </summary>
public class Showable
{
	protected Element.Image.ImageLoader _LoaderCache = new Element.Image.ImageLoader();

	public long amount = 1;

	public virtual string name { get; set; }

	public virtual string description { get; set; }

	public virtual string img_url
	{
		get { return _LoaderCache.ImageUrl; }
		set { _LoaderCache.ImageUrl = value; }
	}

	public virtual Element.Image.ImageLoader ImageLoader
	{
		get { return _LoaderCache; }
	}
}
