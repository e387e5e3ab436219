/*
 * Fits a model to screens whose size differs from a 1080×1920 design. The model's y position is
 * scaled by designHeight/screenHeight and its scale is divided by screenHeight/designHeight. The
 * human and robot methods do the same work.
 */
using System;
using UnityEngine;

namespace Models.Utils
{
    public static class ModelTransformUtils
    {
        private const float DefaultScreenWidth = 1080;
        private const float DefaultScreenHeight = 1920;
        private const float RoundOffset = 1.0f;

        public static void AdjustmentHumanTransform(Transform transform, float designWidth = DefaultScreenWidth, float designHeight = DefaultScreenHeight)
        {
            if (transform == null) {
                return;
            }
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            Vector3 scale = transform.localScale;
            Vector3 position = transform.position;
            
            // Screens within 1 pixel of the design size in both width and height are left alone;
            // width is used only in this check.
            if (Math.Abs(screenSize.x - designWidth) <= RoundOffset 
                && Math.Abs(screenSize.y - designHeight) <= RoundOffset)
            {
                return;
            }
            
            // For example, a 2400-pixel-high screen gives 1920×y/2400, so y = 5 becomes 4, and yUp
            // = 1.25 turns a scale of 1 into 0.8.
            float rate = designHeight * position.y / screenSize.y;
            transform.position = new Vector3(position.x, rate, position.z);

            float yUp = screenSize.y / designHeight;
            transform.localScale = scale /  yUp;
            
            KLog.Debug($"-- rate = {rate}, y = {transform.position.y}, scale = {transform.localScale}");
        }

        public static void AdjustmentRobotTransform(Transform transform, float designWidth = DefaultScreenWidth, float designHeight = DefaultScreenHeight)
        {
            var screenSize = new Vector2(Screen.width, Screen.height);
            if (transform == null)
            {
                return;
            }
            var scale = transform.localScale;
            var position = transform.position;

            if (Math.Abs(screenSize.x - designWidth) <= RoundOffset
                && Math.Abs(screenSize.y - designHeight) <= RoundOffset)
            {
                return;
            }

            // Same scaling as the human method; each call works from the transform's current
            // values.
            float rate = designHeight * position.y / screenSize.y;
            transform.position = new Vector3(position.x, rate, position.z);

            float yUp = screenSize.y / designHeight;
            transform.localScale = scale / yUp;

            KLog.Debug($"-- rate = {rate}, y = {transform.position.y}, scale = {transform.localScale}");
        }
    }
}
