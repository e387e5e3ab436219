// Stand-in for Live2D's CubismRaycaster: with no meshes to test, a ray that reaches the model's plane inside the model's bounds (its rect) hits the model (each of its drawables).
using Live2D.Cubism.Core;
using UnityEngine;

namespace Live2D.Cubism.Framework.Raycasting
{
    public class CubismRaycaster : MonoBehaviour
    {
        // The hit struct (CubismRaycastHit) is declared by the game's own Live2D copy, which this library cannot see: its fields are set by name.
        public int Raycast<T>(Ray ray, T[] result, float maximumDistance) where T : struct
        {
            if (!isActiveAndEnabled || ray.direction.z == 0 || result.Length == 0) return 0;
            float distance = (transform.position.z - ray.origin.z) / ray.direction.z;
            if (distance < 0 || distance > maximumDistance) return 0;
            var world = ray.GetPoint(distance);
            var local = transform.InverseTransformPoint(world);
            var r = ((RectTransform)transform).rect;
            if (local.x < r.xMin || local.x > r.xMax || local.y < r.yMin || local.y > r.yMax) return 0;
            var drawables = GetComponentsInChildren<CubismDrawable>();
            int count = 0;
            do
            {
                object hit = new T();
                Set(hit, "Drawable", drawables.Length > 0 ? drawables[count] : null);
                Set(hit, "Distance", distance);
                Set(hit, "WorldPosition", world);
                Set(hit, "LocalPosition", local);
                result[count++] = (T)hit;
            } while (count < drawables.Length && count < result.Length);
            return count;
        }

        static void Set(object hit, string field, object value) => hit.GetType().GetField(field).SetValue(hit, value);
    }
}
