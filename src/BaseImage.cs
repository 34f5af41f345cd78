/*
 * Holds the Image that Element.Image gives a sprite, type and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseImage : BaseElement {

    public Image Image;
}
