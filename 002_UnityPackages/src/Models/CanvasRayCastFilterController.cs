/*
 * Lets a UI element be excluded from Unity UI raycasts: setting ignoreRayCast makes every location
 * invalid for it.
 */
using UnityEngine;

namespace Models
{
    public class CanvasRayCastFilterController : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool ignoreRayCast;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !ignoreRayCast;
        }
    }
}
