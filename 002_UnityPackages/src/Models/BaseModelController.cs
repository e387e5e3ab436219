/*
 * Base MonoBehaviour that feeds mouse input to its ModelTouchHelper on every Update. Subclasses
 * fix the hit type T and supply three things: the press test, the hit query used for clicks, and
 * whether to take the frame's input. Click and touch listeners are attached through the helper's
 * ClickAction and TouchAction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
    public abstract class BaseModelController<T> : MonoBehaviour
    {
        public ModelTouchHelper<T> ModelTouchHelper = new ModelTouchHelper<T>();

        /// <summary>
        /// 判断传入的屏幕坐标是否在立绘模型上
        /// </summary>
        /// <returns></returns>
        public abstract bool IsPositionOnModel(Vector3 position);

        /// <summary>
        /// 立绘模型被选中的回调方法，主要用户获取被点击的 Drawable 相关数据
        /// </summary>
        /// <param name="position"></param>
        protected abstract List<T> GetHitObjects(Vector3 position);

        /// <summary>
        /// 判断是否要触发点击事件
        /// </summary>
        /// <returns></returns>
        protected abstract bool IsConsumeTouchEvent(Vector3 position);

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            // IsConsumeTouchEvent is evaluated once per frame before the helper runs; a false
            // result makes the helper skip that frame entirely, including release tracking.
            ModelTouchHelper.DispatchTouchEvent(IsPositionOnModel, GetHitObjects, IsConsumeTouchEvent(Input.mousePosition));
        }

        protected virtual void OnDestroy()
        {
            ModelTouchHelper = null;
        }
    }
}
