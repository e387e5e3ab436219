namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Shader property names.
    /// </summary>
    internal static class CubismShaderVariables
    {
        /// <summary>
        ///  Shader variable for main texture.
        /// </summary>
        public const string MainTexture = "_MainTex";

        /// <summary>
        /// Model opacitiy.
        /// </summary>
        public const string ModelOpacity = "cubism_ModelOpacity";

        /// <summary>
        /// Variable for the mask texture shader.
        /// </summary>
        public const string MaskTexture = "cubism_MaskTexture";

        /// <summary>
        /// Tile for the mask texture.
        /// </summary>
        public const string MaskTile = "cubism_MaskTile";

        /// <summary>
        /// Transformation matrix of world to mask matrix.
        /// </summary>
        public const string MaskTransform = "cubism_MaskTransform";
    }
}
