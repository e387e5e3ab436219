/*
 * Plugs 2D physics into the shared touch flow: both the press test and the hit list come from a
 * Physics2D point cast at the screen position through uiCamera. Every frame's input is accepted
 * for processing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// 2D 立绘的点击处理逻辑
    /// </summary>
    public class Base2DModelController : BaseModelController<RaycastHit2D>
    {
        public Camera uiCamera;

        public override bool IsPositionOnModel(Vector3 position)
        {
            return RayCastCheckUtils.IsPositionOn2DModel(uiCamera, position);
        }

        protected override List<RaycastHit2D> GetHitObjects(Vector3 position)
        {
            return RayCastCheckUtils.GetHit2DObjects(uiCamera, position);
        }

        protected override bool IsConsumeTouchEvent(Vector3 position)
        {
            // 只要是点击到了
            return true;
        }
    }
}
