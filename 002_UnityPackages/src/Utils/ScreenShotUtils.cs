/*
 * Captures what a camera sees into a new Texture2D by rendering it once into a temporary
 * RenderTexture of the camera's pixel size and reading the pixels back. GetScreenSprite wraps that
 * texture in a sprite with a centre pivot. A null camera gives null, and the caller owns the
 * returned texture.
 */
using UnityEngine;

namespace Utils
{
    public static class ScreenShotUtils
    {
        public static Texture2D GetScreenTexture(Camera camera)
        {
            if (camera == null)
            {
                return null;
            }

            int width = camera.pixelWidth;
            int height = camera.pixelHeight;
        
            RenderTexture renderTexture = new RenderTexture(width, height, 32);

            camera.targetTexture = renderTexture;
            Texture2D screenTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            camera.Render();

            // ReadPixels copies from RenderTexture.active, so that target must be set after
            // rendering and before the read.
            RenderTexture.active = renderTexture;

            screenTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenTexture.Apply();

            // Detaching the target afterwards lets the camera render to the screen again before
            // the temporary texture is destroyed.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Object.Destroy(renderTexture);

            return screenTexture;
        }

        public static Sprite GetScreenSprite(Camera camera)
        {
            Texture2D texture2D = GetScreenTexture(camera);
            if (texture2D == null)
            {
                return null;
            }

            return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(.5f, .5f));
        }
    }
}
