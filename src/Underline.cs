/*
 * Draws an underline below each rendered line of a sibling Text. It keeps one hidden Image child
 * per line and resizes it from the text generator's character positions. It redraws every frame,
 * also in edit mode, and removes its lines when disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Underline : MonoBehaviour
{
    public float width;
    public float offset;
    public float strangeFactor = 1.0f;

    [SerializeField, HideInInspector]
    List<RectTransform> lines = new List<RectTransform>();

    void OnDisable()
    {
        Clear();
    }

    void Update()
    {
        Draw();
    }

    [ContextMenu("DRAW")]
    public void Draw()
    {
        // The context menu can call this while the component is disabled.
        if (!enabled) return;
        var text = GetComponent<Text>();
        var textGen = text.cachedTextGenerator;
        var chars = textGen.GetCharactersArray();
        var list = textGen.GetLinesArray();
        var color = text.color;
        SetLineAmount(list.Length);
        for (var i = 0; i < list.Length;)
        {
            var canvas = gameObject.GetComponentInParent<Canvas>();
            // Undoes the canvas scale factor to turn generator positions into local units.
            float factor = 1.0f / canvas.scaleFactor;
            var item = lines[i];
            var line = list[i++];
            var start = line.startCharIdx;
            // A line ends one character before the next line starts, or at the last character for
            // the final line.
            var end = ((i < list.Length) ? list[i].startCharIdx : chars.Length) - 1;
            var a = chars[start];
            var b = chars[end];
            item.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (b.cursorPos.x - a.cursorPos.x) * factor * strangeFactor);
            // Thickness is width times half the line height.
            item.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, line.height * width * factor / 2 * strangeFactor);
            item.localPosition = new Vector3((b.cursorPos.x + a.cursorPos.x) / 2, line.topY - line.height + offset, 0) * factor;
            item.GetComponent<Image>().color = color;
        }
    }

    void SetLineAmount(int amount)
    {
        var diff = lines.Count - amount;

        // Lines are removed from the end and created at the end, so earlier lines keep their
        // objects.
        while (diff > 0) { diff--; var item = lines[lines.Count - 1]; lines.Remove(item); DestroyLine(item); }
        while (diff < 0) { diff++; CreateLine(); }
    }

    void Clear()
    {
        foreach (var line in lines) DestroyLine(line);
        lines.Clear();
    }

    void DestroyLine(RectTransform item)
    {
        // Destroy is unavailable outside play mode, so the editor path destroys the object at
        // once.
        if (Application.isPlaying) Destroy(item.gameObject); else DestroyImmediate(item.gameObject);
    }

    void CreateLine()
    {
        var go = new GameObject("line_" + lines.Count);
        go.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
        go.AddComponent<Image>();
        var rt = go.transform as RectTransform;
        rt.SetParent(transform);
        lines.Add(rt);
    }
}
