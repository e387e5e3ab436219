/*
 * Measures the width of a string in a built-in font by adding up each character's advance at the
 * given size and style; null or empty text measures 0.
 */
using UnityEngine;

namespace Utils
{
    public static class TextUtils
    {
        /// <summary>
        /// 取文本长度 - 根据字体计算
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="fontStyle"></param>
        /// <returns></returns>
        public static float GetTextWidth(string content, string fontName = "Arial.ttf",
            int fontSize = 40,
            FontStyle fontStyle = FontStyle.Normal)
        {
            if (string.IsNullOrEmpty(content))
            {
                return 0;
            }

            Font font = Resources.GetBuiltinResource(typeof(Font), fontName) as Font;
            // Characters must be requested into the font texture first so GetCharacterInfo has
            // data for them at this size. Example: the width of "ab" is advance('a') plus
            // advance('b').
            font.RequestCharactersInTexture(content, fontSize, fontStyle);
            float totalWidth = 0;
            foreach (var c in content)
            {
                font.GetCharacterInfo(c, out CharacterInfo info, fontSize);
                totalWidth += info.advance;
            }
            
            return totalWidth;
        }
    }
}
