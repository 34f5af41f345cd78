using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the images of a freshly opened view for their downloaded versions, where the asset
/// downloader has one.
/// </summary>
public class ImageFinder : MonoBehaviour
{
    private void Start()
    {
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            if (image.sprite != null)
            {
                image.sprite = AssetDownloader.GetSprite(image.sprite);
            }
        }
    }
}
