// Stand-in for Unity's UnityEngine.UI mesh effects: BaseMeshEffect, VertexHelper and UIVertex over a plain vertex list.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount => m_Verts.Count;

        public void Clear() => m_Verts.Clear();

        public void AddVert(UIVertex v) => m_Verts.Add(v);

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];

        public void SetUIVertex(UIVertex vertex, int i) => m_Verts[i] = vertex;
    }

    public struct UIVertex
    {
        public Vector3 position;
        /// <summary>
        /// Colour is kept as Color here, where Unity's UIVertex holds Color32 and also has normal,
        /// tangent and uv fields.
        /// </summary>
        public Color color;
    }
}
