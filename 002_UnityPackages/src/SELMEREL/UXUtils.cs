/*
 * Extension methods that make a Material, RawImage, Image or Text fully transparent. Each sets
 * only the alpha of the color to 0 and keeps red, green and blue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SELMEREL
{
    public static class UXUtils
    {
        /// <summary>
        /// material animation shader
        /// </summary>
        public static void ClearAlpha(this Material target)
        {
            // Color is a struct returned by a property, so it is copied, changed and written back;
            // assigning target.color.a directly would not compile.
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// raw image
        /// </summary>
        public static void ClearAlpha(this RawImage target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// image
        /// </summary>
        public static void ClearAlpha(this Image target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// text
        /// </summary>
        public static void ClearAlpha(this Text target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }

    }
}
