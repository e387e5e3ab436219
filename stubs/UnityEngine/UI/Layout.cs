// Stand-in for Unity's UnityEngine.UI layout and masking components: they keep their settings and lay out nothing.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }

        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class RectMask2D : MonoBehaviour { }
}
