using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads pictures from the asset server into images, one download per address, and forgets
/// them when the windows close.
/// </summary>
public class RemoteTextureManager
{
    private readonly Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

    public void SetTexture(Image image, string url)
    {
        throw new NotImplementedException();
    }

    public void SetTexture(GameObject target, string url)
    {
        throw new NotImplementedException();
    }

    public void UnsetTexture(GameObject target)
    {
        throw new NotImplementedException();
    }

    public Future<Texture2D> GetBundle(string url)
    {
        throw new NotImplementedException();
    }

    public void CleanUp()
    {
        cache.Clear();
    }

    public void CleanManager()
    {
        cache.Clear();
    }
}
