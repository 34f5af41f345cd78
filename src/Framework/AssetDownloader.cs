using UnityEngine;

/// <summary>
/// Fetches the downloadable art (the login background and sprite replacements) before the login
/// screen. This build ships no asset bundles, so nothing is replaced and it is ready at once.
/// </summary>
public class AssetDownloader : MonoBehaviour
{
    public static bool ready { get; private set; }

    private static Texture2D login;

    public void Init(int assetBundleVersion, bool fromDevServer)
    {
        Debug.Log("Asset bundles: version " + assetBundleVersion + ", none to download.");
        ready = true;
    }

    public static Texture2D GetLogin()
    {
        return login;
    }

    /// <summary>
    /// The downloaded sprite that replaces the given one, or the given one itself.
    /// </summary>
    public static Sprite GetSprite(Sprite sprite)
    {
        return sprite;
    }
}
