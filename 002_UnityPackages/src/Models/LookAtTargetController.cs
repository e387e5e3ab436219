/*
 * Supplies the Cubism look-at target from the mouse. While the left button is held, the pointer is
 * mapped to viewport space rescaled to -1..1. Update records where the current press started, and
 * IsActive allows looking only if that start point missed the Live2D model, both canvases, and all
 * 3D and 2D colliders.
 */
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.LookAt;
using UnityEngine;

namespace Models
{
    public class LookAtTargetController : MonoBehaviour, ICubismLookTarget
    {
        public Camera uiCamera;
        public CubismModel model;
        public Canvas mainCanvas;
        public Canvas foregroundCanvas;

        private Vector3 _downPosition;

        public Vector3 GetPosition()
        {
            if (uiCamera == null)
            {
                return Vector3.zero;
            }

            if (!Input.GetMouseButton(0))
            {
                return Vector3.zero;
            }

            var inputPosition = Input.mousePosition;
            // Viewport coordinates 0..1 become -1..1; for example, the screen centre (0.5, 0.5)
            // maps to (0, 0) and the top-right corner maps to (1, 1).
            inputPosition = uiCamera.ScreenToViewportPoint(inputPosition) * 2 - Vector3.one;
            return inputPosition;
        }

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            _downPosition = Input.mousePosition;
        }

        public bool IsActive()
        {
            return Input.GetMouseButton(0)
                   && !RayCastCheckUtils.IsPositionOnLive2DModel(uiCamera, model, _downPosition)
                   && !RayCastCheckUtils.IsPositionOnUIComponent(uiCamera, mainCanvas, _downPosition)
                   && !RayCastCheckUtils.IsPositionOnUIComponent(uiCamera, foregroundCanvas, _downPosition)
                   && !RayCastCheckUtils.IsPositionOnModel(uiCamera, _downPosition)
                   && !RayCastCheckUtils.IsPositionOn2DModel(uiCamera, _downPosition);
        }
    }
}
