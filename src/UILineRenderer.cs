using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI graphic drawing a line through Points (the fishing line: RodBehaviour, LineChildrenTracking);
/// callers set Points and call SetVerticesDirty (Graphic's). Declared from its callers; not written yet.
/// </summary>
public class UILineRenderer : MaskableGraphic
{
	public Vector2[] Points;
}
