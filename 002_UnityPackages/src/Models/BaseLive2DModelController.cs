/*
 * Connects a Cubism model to the shared touch flow. Both the press test and the hit list raycast
 * through the CubismRaycaster on model, with a ray from uiCamera, so without that component
 * neither ever reports a hit.
 */
using System.Collections.Generic;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Raycasting;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// 2D 立绘的点击处理逻辑。
    ///
    /// 比如：柳原亮立绘
    /// </summary>
    public class BaseLive2DModelController : BaseModelController<CubismRaycastHit>
    {
        public CubismModel model;
        public Camera uiCamera;

        protected override List<CubismRaycastHit> GetHitObjects(Vector3 position)
        {
            return RayCastCheckUtils.GetHitLive2DDrawables(uiCamera, model, position);
        }

        protected override bool IsConsumeTouchEvent(Vector3 position)
        {
            return true;
        }

        public override bool IsPositionOnModel(Vector3 position)
        {
            return RayCastCheckUtils.IsPositionOnLive2DModel(uiCamera, model, position);
        }
    }
}
