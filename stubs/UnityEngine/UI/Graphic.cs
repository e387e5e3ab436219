// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, RawImage, Text): they keep colour, art and text and draw nothing.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Material m_Material;
        readonly VertexHelper m_Mesh = new VertexHelper();

        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => (RectTransform)transform;

        public Material material
        {
            get => m_Material ? m_Material : m_Material = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
            set => m_Material = value;
        }

        // Rebuilds the graphic's quad (corners TL, TR, BR, BL) and passes it through the mesh effects on its object.
        public void SetVerticesDirty()
        {
            var r = rectTransform.rect;
            m_Mesh.Clear();
            foreach (var p in new[] { new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMin) })
                m_Mesh.AddVert(new UIVertex { position = p, color = color });
            foreach (var e in GetComponents<BaseMeshEffect>())
                if (e.enabled) e.ModifyMesh(m_Mesh);
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1;

        public Sprite sprite { get; set; }

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public void SetNativeSize()
        {
            if (sprite) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
