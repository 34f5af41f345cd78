/*
 * Three shared ways to style a day button's image. Left and Middle set their own golden sprites,
 * while Right reuses the left sprite mirrored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Side
{
    public readonly Action<Image> SetSideForDay;
    public Side(Action<Image> setButtonForDay)
    {
        SetSideForDay = setButtonForDay;
    }

    public static readonly Side Left = new Side((Image image) =>
    {
        image.sprite = AssetDownloader.GetSprite(@_.GetSystem<GraphicsSystem>().LeftGoldenButton);
    });

    public static readonly Side Middle = new Side((Image image) =>
    {
        image.sprite = AssetDownloader.GetSprite(@_.GetSystem<GraphicsSystem>().MiddleGoldenButton);
    });

    public static readonly Side Right = new Side((Image image) =>
    {
        image.sprite = AssetDownloader.GetSprite(@_.GetSystem<GraphicsSystem>().LeftGoldenButton);
        // Scaling x by -1 flips the left sprite horizontally, so it serves as the right end.
        image.transform.localScale = new Vector3(-1, 1, 1);
    });
}
