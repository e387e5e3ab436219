// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: the active raycast-target graphics of its canvas whose rect holds the point, topmost first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = GetComponents<Canvas>().FirstOrDefault();
            var cam = canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            foreach (var g in GetComponentsInChildren<Graphic>().Reverse())
            {
                if (!g.enabled || !g.raycastTarget) continue;
                // The screen point is mapped straight into the graphic's local space, ignoring the
                // camera; Unity projects through the canvas camera for non-overlay canvases.
                var p = g.rectTransform.InverseTransformPoint(eventData.position);
                var r = g.rectTransform.rect;
                if (p.x < r.xMin || p.x > r.xMax || p.y < r.yMin || p.y > r.yMax || !Valid(g.transform, eventData.position, cam)) continue;
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        static bool Valid(Transform t, Vector2 sp, Camera cam)
        {
            for (; t != null; t = t.parent)
                foreach (var f in t.GetComponents<ICanvasRaycastFilter>())
                    if (!(f is Behaviour b && !b.enabled) && !f.IsRaycastLocationValid(sp, cam)) return false;
            return true;
        }
    }
}
