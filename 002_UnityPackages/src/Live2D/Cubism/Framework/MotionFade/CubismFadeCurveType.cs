namespace Live2D.Cubism.Framework.MotionFade
{
    /// <summary>
    ///     CurveList type.
    /// </summary>
    public enum CubismFadeCurveType
    {
        /// <summary>
        ///     Is Parameter.
        /// </summary>
        Parameter,

        /// <summary>
        ///     Is Part.
        /// </summary>
        Part
    }
}
