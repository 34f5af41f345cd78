/*
 * Stores a snapshot of a RectTransform's anchors, anchored position and size, and writes it back
 * whole, blended or as an offset. The horizontal and vertical flags decide which axes each copy
 * touches: SetVectorAxis keeps the original component for a disabled axis. Snapshots can be added
 * or subtracted to form deltas, and LoadLerp applies an interpolation between two snapshots.
 */
using UnityEngine;
using System;

[Serializable]
public class RectTransformData {

    [SerializeField]
    public Vector2 anchoredPosition;
    [SerializeField]
    public Vector2 anchorMin;
    [SerializeField]
    public Vector2 anchorMax;
    [SerializeField]
    public Vector2 size;

    public bool horizontal = true;
    public bool vertical = true;

    public bool useSize = true;

    /// <summary>
    /// Field initializers run first, so both flags are still true here and every axis of each
    /// argument is copied.
    /// </summary>
    public RectTransformData(Vector2 anchoredPosition, Vector2 anchorMin, Vector2 anchorMax, Vector2 size) {
        this.anchoredPosition = SetVectorAxis(this.anchoredPosition, anchoredPosition);
        this.anchorMin = SetVectorAxis(this.anchorMin, anchorMin);
        this.anchorMax = SetVectorAxis(this.anchorMax, anchorMax);
        this.size = SetVectorAxis(this.size, size);
    }

    public RectTransformData(RectTransform transform) {
        SaveData(transform);
    }

    public Vector2 AnchoredPosition {
        get {
            return anchoredPosition;
        }
    }

    /// <summary>
    /// Captures only the enabled axes, and a disabled axis keeps whatever the field held before.
    /// </summary>
    public void SaveData(RectTransform transform) {
        anchorMin = SetVectorAxis(anchorMin, transform.anchorMin);
        anchorMax = SetVectorAxis(anchorMax, transform.anchorMax);
        anchoredPosition = SetVectorAxis(anchoredPosition, transform.anchoredPosition);
        size = SetVectorAxis(size, transform.sizeDelta);
    }

    public void LoadData(RectTransform transform) {
        transform.anchorMin = SetVectorAxis(transform.anchorMin, anchorMin);
        transform.anchorMax = SetVectorAxis(transform.anchorMax, anchorMax);
        transform.anchoredPosition = SetVectorAxis(transform.anchoredPosition, anchoredPosition);
        // With useSize false the target's sizeDelta is left as it is.
        if (useSize) {
            transform.sizeDelta = SetVectorAxis(transform.sizeDelta, size);
        }
    }

    /// <summary>
    /// Adds the enabled axes as offsets, and size is never added.
    /// </summary>
    public void AddTo(RectTransform transform) {
        transform.anchorMin += SetVectorAxis(Vector2.zero, anchorMin);
        transform.anchorMax += SetVectorAxis(Vector2.zero, anchorMax);
        transform.anchoredPosition += SetVectorAxis(Vector2.zero, anchoredPosition);
    }

    /// <summary>
    /// An axis is blended only if both snapshots allow it. Example: anchoredPosition (0,0) and
    /// (100,40) at lerp 0.25 give (25,10). The result is a fresh snapshot of the transform with
    /// both flags true.
    /// </summary>
    public static RectTransformData LoadLerp(RectTransform transform, RectTransformData data1, RectTransformData data2, float lerp) {
        bool horizontal = data1.horizontal && data2.horizontal;
        bool vertical = data1.vertical && data2.vertical;

        transform.anchorMin = SetVectorAxis(transform.anchorMin, Vector2.Lerp(data1.anchorMin, data2.anchorMin, lerp), horizontal, vertical);
        transform.anchorMax = SetVectorAxis(transform.anchorMax, Vector2.Lerp(data1.anchorMax, data2.anchorMax, lerp), horizontal, vertical);
        transform.anchoredPosition = SetVectorAxis(transform.anchoredPosition, Vector2.Lerp(data1.anchoredPosition, data2.anchoredPosition, lerp), horizontal, vertical);

        return new RectTransformData(transform);
    }

    public static RectTransformData operator +(RectTransformData A, RectTransformData B) {
        // In both operators size is averaged rather than summed, and the flags are set by the
        // initializer after the constructor has copied every axis.
        return new RectTransformData(A.anchoredPosition + B.anchoredPosition, A.anchorMin + B.anchorMin, A.anchorMax + B.anchorMax, (A.size + B.size) / 2) {
            horizontal = A.horizontal && B.horizontal,
            vertical = A.vertical && B.vertical
        };
    }

    public static RectTransformData operator -(RectTransformData A, RectTransformData B) {
        return new RectTransformData(A.anchoredPosition - B.anchoredPosition, A.anchorMin - B.anchorMin, A.anchorMax - B.anchorMax, (A.size + B.size) / 2) {
            horizontal = A.horizontal && B.horizontal,
            vertical = A.vertical && B.vertical
        };
    }

    Vector2 SetVectorAxis(Vector2 original, Vector2 toSet) {
        return new Vector2(horizontal ? toSet.x : original.x, vertical ? toSet.y : original.y);
    }

    static Vector2 SetVectorAxis(Vector2 original, Vector2 toSet, bool horizontal, bool vertical) {
        return new Vector2(horizontal ? toSet.x : original.x, vertical ? toSet.y : original.y);
    }

}
