/*
 * A pointer event record made of an action code, a position and a timestamp.
 */
using System;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// 事件参数
    /// </summary>
    public struct MotionEvent
    {
        public const int ActionDown = 1 << 0;
        public const int ActionUp = 1 << 1;
        /// <summary>
        /// 3 equals ActionDown | ActionUp, so a bit test also matches moves; compare Action with ==
        /// instead.
        /// </summary>
        public const int ActionMove = 3;

        /// <summary>
        /// 动作类型
        /// </summary>
        public int Action;
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 Position;
        /// <summary>
        /// 事件的起始点毫秒 
        /// </summary>
        public long ActionTime;
    }
}
