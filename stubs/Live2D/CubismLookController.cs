// Stand-in for Live2D's CubismLookController: each frame, after the scripts' Update, asks the look target on its Target object
// (the game's own ICubismLookTarget, called by name) IsActive() and GetPosition(), and eases the model's look parameters
// PARAM_ANGLE_X and PARAM_ANGLE_Y (30 a unit of the position) toward that position, or back to 0 while the target is not active.
using System.Linq;
using Live2D.Cubism.Core;
using UnityEngine;

namespace Live2D.Cubism.Framework.LookAt
{
    public class CubismLookController : MonoBehaviour
    {
        public GameObject Target;
        MonoBehaviour target;
        Vector3 look;

        void Start() => target = Target.GetComponents<MonoBehaviour>().First(b => b.GetType().GetInterface("ICubismLookTarget") != null);

        void LateUpdate()
        {
            object Call(string method) => target.GetType().GetMethod(method).Invoke(target, null);
            look += (((bool)Call("IsActive") ? (Vector3)Call("GetPosition") : Vector3.zero) - look) * 0.15f;
            foreach (var p in GetComponentsInChildren<CubismParameter>())
                if (p.name == "PARAM_ANGLE_X") p.Value = look.x * 30;
                else if (p.name == "PARAM_ANGLE_Y") p.Value = look.y * 30;
        }
    }
}
