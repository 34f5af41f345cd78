/*
 * Colors UI text vertically by finding the lowest and highest vertex y and giving each vertex the
 * gradient color at its relative height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextGradient")]
public class TextGradient : BaseMeshEffect {

    public Gradient gradient;

    public override void ModifyMesh(VertexHelper helper) {
        if (!IsActive() || helper.currentVertCount == 0) {
            return;
        }

        List<UIVertex> vertices = new List<UIVertex>();
        helper.GetUIVertexStream(vertices);

        // Scans the triangle stream only to find the y range.
        float curY = vertices[0].position.y;
        float miny = curY, maxy = vertices[0].position.y;

        for (int i = 1; i < vertices.Count; i++) {
            float y = vertices[i].position.y;
            if (y > maxy) {
                maxy = y;
            } else if (y < miny) {
                miny = y;
            }
        }

        float height = maxy - miny;

        UIVertex vertex = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; i++) {
            helper.PopulateUIVertex(ref vertex, i);
            // The bottom maps to 0 and the top to 1. Example: with miny -10 and maxy 30, a vertex
            // at y 10 gets Evaluate(0.5).
            vertex.color = gradient.Evaluate((vertex.position.y - miny) / height);
            helper.SetUIVertex(vertex, i);
        }
    }
}
