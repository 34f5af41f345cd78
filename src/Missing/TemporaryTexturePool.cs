using System;
using UnityEngine;

/// <summary>
/// Loads remote images as sprites for one owner and unloads them by url or all at once (Map's
/// high-resolution continent maps). Declared from its caller; not written yet.
/// </summary>
public class TemporaryTexturePool
{
	public TemporaryTexturePool(MonoBehaviour owner)
	{
		throw new NotImplementedException();
	}

	public void Load(string url, Action<Sprite> onLoaded)
	{
		throw new NotImplementedException();
	}

	public void Unload(string url)
	{
		throw new NotImplementedException();
	}

	public void Unload()
	{
		throw new NotImplementedException();
	}
}
