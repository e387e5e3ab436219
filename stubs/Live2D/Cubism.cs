// Stand-in for the Live2D Cubism SDK types the repo's Live2D copies and models name: plain components that keep their values.
using UnityEngine;

namespace Live2D.Cubism.Core
{
    public class CubismModel : MonoBehaviour { }

    public class CubismParameter : MonoBehaviour
    {
        public float Value;
        public float MaximumValue;
    }

    public class CubismPart : MonoBehaviour { }

    public class CubismDrawable : MonoBehaviour { }
}

namespace Live2D.Cubism.Rendering
{
    public class CubismRenderer : MonoBehaviour
    {
        public MeshRenderer MeshRenderer => GetComponent<MeshRenderer>();
    }

    public class CubismRenderController : MonoBehaviour { }
}

namespace Live2D.Cubism.Rendering.Masking
{
    public struct CubismMaskTile { }
}

namespace Live2D.Cubism.Framework.Pose
{
    public class CubismPosePart : MonoBehaviour { }
}

namespace Live2D.Cubism.Framework.MotionFade
{
    public class CubismFadeMotionData : Object { }
}
