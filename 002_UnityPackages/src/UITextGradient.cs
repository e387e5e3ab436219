/*
 * Tints a UI graphic's mesh with a two-colour gradient whose direction comes from m_angle. Each
 * vertex's existing colour is multiplied by the blend.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Text Gradient")]
public class UITextGradient : BaseMeshEffect
{
    [Range(-180, 180)] public float m_angle = 0;
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (base.enabled)
        {
            var rect = graphic.rectTransform.rect;
            var dir = UIGradientUtils.RotationDir(m_angle);
            UIGradientUtils.Matrix2x3 localPositionMatrix =
                UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1),
                    dir); // use normalized position matrix

            UIVertex vertex = default(UIVertex);

            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                // Vertices are taken as quads, and i % 4 picks the corner, so the gradient spans
                // each quad (each glyph for text), not the whole rect.
                var normalizedPos = UIGradientUtils.VerticePositions[i % 4];
                var localPos = localPositionMatrix * normalizedPos;
                // A y of 0 gives m_color2 and a y of 1 gives m_color1.
                vertex.color *= Color.Lerp(m_color2, m_color1, localPos.y);
                vh.SetUIVertex(vertex, i);
            }
        }
    }
}
