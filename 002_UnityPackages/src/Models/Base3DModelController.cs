/*
 * Same touch flow as the 2D controller, but using 3D physics: a ray from uiCamera through the
 * screen point decides whether the model was pressed, and the hit list holds at most the nearest
 * collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// 3D 立绘的点击处理逻辑。
    ///
    /// 比如：阿依立绘，拉莉秀立绘
    /// </summary>
    public class Base3DModelController : BaseModelController<RaycastHit>
    {
        public Camera uiCamera;

        public override bool IsPositionOnModel(Vector3 position)
        {
            return RayCastCheckUtils.IsPositionOnModel(uiCamera, position);
        }

        protected override List<RaycastHit> GetHitObjects(Vector3 position)
        {
            return RayCastCheckUtils.GetHitObjects(uiCamera, position);
        }

        protected override bool IsConsumeTouchEvent(Vector3 position)
        {
            return true;
        }
    }
}
