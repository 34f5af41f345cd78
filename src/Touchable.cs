/*
 * Invisible graphic that makes its rect receive UI raycasts, so it catches touches without drawing
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Touchable")]
public class Touchable : Graphic {
	protected override void OnEnable() {
        // A fully transparent color keeps it invisible, while raycastTarget keeps it hittable.
        color = new Color(0, 0, 0, 0);
        raycastTarget = true;
        base.OnEnable();
    }

	public override bool Raycast(Vector2 sp, Camera eventCamera)
	{
		// Accepts every point the raycaster passes in, with no alpha test.
		return true;
	}

	[System.Obsolete]
	protected override void OnPopulateMesh(Mesh m)
	{
		// Builds one quad covering the rect.
		var r = rectTransform.rect;
		var v = new Vector4(r.x, r.y, r.x + r.width,  r.y + r.height);

		Color32 color32 = color;

		using (var vh = new VertexHelper()) {
			vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(1f, 0f));

			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
			vh.FillMesh(m);
		}
	}
}
