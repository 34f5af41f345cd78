using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads remote images as sprites for one owner and unloads them by url or all at once (Map's
/// high-resolution continent maps). The downloads run on the owner; a picture unloaded while on its
/// way is dropped when it comes, and a failed one logs a warning and never calls back.
/// </summary>
public class TemporaryTexturePool
{
	private readonly MonoBehaviour owner;
	/// <summary>The wanted addresses, with their texture once loaded (null while on its way).</summary>
	private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	public TemporaryTexturePool(MonoBehaviour owner)
	{
		this.owner = owner;
	}

	public void Load(string url, Action<Sprite> onLoaded)
	{
		Texture2D texture;
		if (textures.TryGetValue(url, out texture) && texture != null)
		{
			onLoaded(ToSprite(texture));
			return;
		}
		textures[url] = null;
		owner.StartCoroutine(download(url, onLoaded));
	}

	private IEnumerator download(string url, Action<Sprite> onLoaded)
	{
		string fullUrl = RemoteTextureManager.FullUrl(url);
		using (WWW www = new WWW(fullUrl))
		{
			yield return www;
			Texture2D texture = new Texture2D(2, 2);
			if (!string.IsNullOrEmpty(www.error) || !texture.LoadImage(www.bytes))
			{
				Debug.LogWarning(string.Format("Can't download texture: {0}\n{1}", fullUrl, www.error));
				yield break;
			}
			if (textures.ContainsKey(url))
			{
				textures[url] = texture;
				onLoaded(ToSprite(texture));
			}
		}
	}

	private static Sprite ToSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	public void Unload(string url)
	{
		Texture2D texture;
		if (textures.TryGetValue(url, out texture))
		{
			textures.Remove(url);
			if (texture != null)
			{
				UnityEngine.Object.Destroy(texture);
			}
		}
	}

	public void Unload()
	{
		foreach (string url in textures.Keys.ToList())
		{
			Unload(url);
		}
	}
}
