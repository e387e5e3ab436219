using UnityEngine;
using UnityEngine.UI;

namespace SELMEREL
{
    public static class UXUtils
    {
        /// <summary>
        /// material animation shader
        /// </summary>
        public static void ClearAlpha(Material target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// raw image
        /// </summary>
        public static void ClearAlpha(RawImage target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// image
        /// </summary>
        public static void ClearAlpha(Image target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }
        
        /// <summary>
        /// text
        /// </summary>
        public static void ClearAlpha(Text target)
        {
            Color c = target.color;
            c.a = 0; target.color = c;
        }

    }
}
