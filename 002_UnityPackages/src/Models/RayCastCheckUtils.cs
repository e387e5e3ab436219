/*
 * Static helpers that report whether a screen point hits something, or what it hits, for Live2D
 * models, UI canvases, 3D colliders and 2D colliders. Each takes a camera and a screen position.
 * When the camera, model, canvas or raycaster component is absent, each returns false, an empty
 * list or null. Result buffers are allocated anew on every call.
 */
using System.Collections.Generic;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Raycasting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Models
{
    /// <summary>
    /// 常见射线检测工具类
    /// </summary>
    public static class RayCastCheckUtils
    {
        public static bool IsPositionOnLive2DModel(Camera screenCamera, in CubismModel model, Vector3 position)
        {
            if (model == null || screenCamera == null)
            {
                return false;
            }

            var raycaster = model.GetComponent<CubismRaycaster>();
            if (raycaster == null)
            {
                return false;
            }

            // Four slots are enough because only a nonzero hit count matters here.
            var result = new CubismRaycastHit[4];
            var ray = screenCamera.ScreenPointToRay(position);
            return raycaster.Raycast(ray, result, float.PositiveInfinity) > 0;
        }

        /// <summary>
        /// 射线检测 Live2D 立绘。
        /// 注意：所有的射线检测都是从 Camera 发出的，所以如果 Camera 在立绘范围外，那么射线检测是无法判断到立绘的点击事件。
        ///
        /// 比如： Moustring Drip 立绘
        /// </summary>
        /// <param name="screenCamera"></param>
        /// <param name="model"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static List<CubismRaycastHit> GetHitLive2DDrawables(Camera screenCamera, in CubismModel model, Vector3 position)
        {
            var list = new List<CubismRaycastHit>();
            if (model == null || screenCamera == null)
            {
                return list;
            }

            var raycaster = model.GetComponent<CubismRaycaster>();
            if (raycaster == null)
            {
                return list;
            }

            // At most eight drawables are reported; Raycast returns how many slots it filled, and
            // only those are copied.
            var result = new CubismRaycastHit[8];
            var raycastCount = raycaster.Raycast(screenCamera.ScreenPointToRay(position), result, float.PositiveInfinity);
            for (var i = 0; i < raycastCount; i++)
            {
                list.Add(result[i]);
            }

            return list;
        }

        public static bool IsPositionOnUIComponent(Camera uiCamera, Canvas canvas, Vector3 position)
        {
            if (uiCamera == null || canvas == null)
            {
                return false;
            }

            // Only a GraphicRaycaster on the canvas object itself is used; uiCamera is
            // null-checked, but the cast works from the event data's screen position.
            var graphic = canvas.GetComponent<GraphicRaycaster>();
            if (graphic == null)
            {
                return false;
            }

            // 创建点击事件对象
            var pointEventData = new PointerEventData(EventSystem.current)
            {
                position = position
            };

            // 射线检测
            var results = new List<RaycastResult>();
            // Graphics whose ICanvasRaycastFilter rejects the point, such as a
            // CanvasRayCastFilterController with ignoreRayCast set, are left out of the results.
            graphic.Raycast(pointEventData, results);
            return results.Count > 0;
        }

        public static List<GameObject> GetHitUiComponents(Camera uiCamera, Canvas canvas, Vector3 position)
        {
            if (uiCamera == null || canvas == null)
            {
                return null;
            }

            var graphic = canvas.GetComponent<GraphicRaycaster>();
            if (graphic == null)
            {
                return null;
            }

            // 创建点击事件对象
            var pointEventData = new PointerEventData(EventSystem.current)
            {
                position = position
            };

            // 射线检测
            var results = new List<RaycastResult>();
            graphic.Raycast(pointEventData, results);
            // Unlike the bool variant, a miss here returns null rather than an empty list, so
            // callers must check for null.
            if (results.Count <= 0)
            {
                return null;
            }

            var list = new List<GameObject>();
            foreach (var result in results)
            {
                list.Add(result.gameObject);
            }

            return list;
        }

        public static bool IsPositionOnModel(Camera uiCamera, Vector3 position)
        {
            if (uiCamera == null)
            {
                return false;
            }

            // Uses the Physics.Raycast defaults: unlimited distance and the default raycast
            // layers, so colliders on the Ignore Raycast layer are never hit.
            return Physics.Raycast(uiCamera.ScreenPointToRay(position), out _);
        }

        public static bool IsPositionOn2DModel(Camera uiCamera, Vector3 position)
        {
            if (uiCamera == null)
            {
                return false;
            }

            // A zero direction makes this a point test at the world position under the screen
            // point; the position's z sets the distance from the camera.
            return Physics2D.Raycast(uiCamera.ScreenToWorldPoint(position), Vector2.zero).collider != null;
        }

        public static List<RaycastHit> GetHitObjects(Camera uiCamera, Vector3 position)
        {
            var list = new List<RaycastHit>();
            if (uiCamera == null)
            {
                return list;
            }

            // Only the closest hit is kept, so the list holds zero or one entry.
            if (Physics.Raycast(uiCamera.ScreenPointToRay(position), out var rayCastHit))
            {
                list.Add(rayCastHit);
            }

            return list;
        }

        public static List<RaycastHit2D> GetHit2DObjects(Camera uiCamera, Vector3 position)
        {
            var list = new List<RaycastHit2D>();
            if (uiCamera == null)
            {
                return list;
            }

            // Same point test as IsPositionOn2DModel; a miss returns a hit with a null collider,
            // which is filtered out below.
            var result = Physics2D.Raycast(uiCamera.ScreenToWorldPoint(position), Vector2.zero);

            if (result.collider != null)
            {
                list.Add(result);
            }

            return list;
        }
    }
}
