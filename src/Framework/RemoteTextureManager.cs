using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads pictures from the asset server into images, one download per address, and forgets
/// them when the windows close. Addresses are relative to the asset server (a full http one is
/// taken as it is); a ":hash" after the file name is dropped. A failed download leaves the image
/// as it is and logs a warning.
/// </summary>
public class RemoteTextureManager
{
    private readonly Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();
    private readonly Dictionary<string, Future<Texture2D>> loading = new Dictionary<string, Future<Texture2D>>();
    /// <summary>The last address asked for each image, so an older download that ends later does not win.</summary>
    private readonly Dictionary<Image, string> wanted = new Dictionary<Image, string>();

    public void SetTexture(Image image, string url)
    {
        if (image == null || string.IsNullOrEmpty(url))
        {
            return;
        }
        wanted[image] = url;
        GetBundle(url).then(texture =>
        {
            string last;
            if (image == null || !wanted.TryGetValue(image, out last) || last != url)
            {
                return;
            }
            wanted.Remove(image);
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        });
    }

    public void SetTexture(GameObject target, string url)
    {
        if (target != null)
        {
            SetTexture(target.GetComponent<Image>(), url);
        }
    }

    /// <summary>Clears the image and drops a download still on its way to it.</summary>
    public void UnsetTexture(GameObject target)
    {
        Image image = target == null ? null : target.GetComponent<Image>();
        if (image != null)
        {
            wanted.Remove(image);
            image.sprite = null;
        }
    }

    /// <summary>The picture at the address; the future finishes only when it could be loaded.</summary>
    public Future<Texture2D> GetBundle(string url)
    {
        Texture2D texture;
        if (cache.TryGetValue(url, out texture))
        {
            Future<Texture2D> done = new Future<Texture2D>();
            done.finish(texture);
            return done;
        }
        Future<Texture2D> future;
        if (!loading.TryGetValue(url, out future))
        {
            future = new Future<Texture2D>();
            loading[url] = future;
            _.AsyncCall(download(url, future));
        }
        return future;
    }

    private IEnumerator download(string url, Future<Texture2D> future)
    {
        string fullUrl = FullUrl(url);
        using (WWW www = new WWW(fullUrl))
        {
            yield return www;
            loading.Remove(url);
            Texture2D texture = new Texture2D(2, 2);
            if (!string.IsNullOrEmpty(www.error) || !texture.LoadImage(www.bytes))
            {
                Debug.LogWarning(string.Format("Can't download texture: {0}\n{1}", fullUrl, www.error));
                yield break;
            }
            cache[url] = texture;
            future.finish(texture);
        }
    }

    public static string FullUrl(string url)
    {
        int hash = url.LastIndexOf(':');
        if (hash > url.LastIndexOf('/'))
        {
            url = url.Substring(0, hash);
        }
        if (url.StartsWith("http://", StringComparison.Ordinal) || url.StartsWith("https://", StringComparison.Ordinal))
        {
            return url;
        }
        return _.BuildParams.AssetUrl() + (url.StartsWith("/") ? "" : "/") + url;
    }

    /// <summary>Forgets the loaded pictures; downloads on their way still reach their images.</summary>
    public void CleanUp()
    {
        cache.Clear();
        foreach (Image gone in wanted.Keys.Where(image => image == null).ToList())
        {
            wanted.Remove(gone);
        }
    }

    public void CleanManager()
    {
        CleanUp();
    }
}
