using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Provides Cubism builtin shaders.
    /// </summary>
    public static class CubismBuiltinShaders
    {
        /// <summary>
        /// Gets Cubism builtin unlit shader.
        /// </summary>
        public static Shader Unlit { get { return Shader.Find("Live2D Cubism/Unlit"); } }

        /// <summary>
        /// Gets Cubism builtin mask shader.
        /// </summary>
        public static Shader Mask { get { return Shader.Find("Live2D Cubism/Mask"); } }
    }
}
