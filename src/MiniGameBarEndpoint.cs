/*
 * Places a UI marker on a semicircle of the given radius, centred on a point offset diagonally
 * from the anchor, according to a 0–1 percentage.
 */
using UnityEngine;

public class MiniGameBarEndpoint : MonoBehaviour
{
    public float centerOffset;
    public float radius;
    [Range(0, 1)]
    public float lastPercentage;
    public float minPrecantage;
    public float maxPercentage;

    private RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Runs when fields change in the editor, so the marker is placed again from lastPercentage.
    /// </summary>
    void OnValidate ()
    {
        rectTransform = GetComponent<RectTransform>();
        setValue(lastPercentage, false);
    }

    public void setValue(float percentage, bool vibrationEnabled)
    {
        // Maps 0..1 onto 0.05..0.95 before clamping to the min/max bounds. The angle undoes that
        // mapping, since -0.5 + 0.5 cancels. So 0 puts the marker at the centre's left, 0.5
        // straight above it, and 1 at its right.
        lastPercentage = Mathf.Clamp(percentage * 0.9f + 0.05f, minPrecantage, maxPercentage);
        var center = new Vector2(centerOffset, -centerOffset);
        float angle = Mathf.PI * ((lastPercentage-0.05f) / 0.9f - 0.5f + 0.5f);
        var pos = center + new Vector2(-Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
        if (rectTransform == null) { rectTransform = GetComponent<RectTransform>(); }
        rectTransform.anchoredPosition = pos;
    }
}
