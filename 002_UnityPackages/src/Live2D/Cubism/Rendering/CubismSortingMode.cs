namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Type of sorting method to use.
    /// </summary>
    public enum CubismSortingMode
    {
        /// <summary>
        /// Back to front by Z position.
        /// </summary>
        BackToFrontZ,

        /// <summary>
        /// Front to back by Z position.
        /// </summary>
        FrontToBackZ,

        /// <summary>
        /// Back to front by drawing order.
        /// </summary>
        BackToFrontOrder,

        /// <summary>
        /// Front to back by drawing order. 
        /// </summary>
        FrontToBackOrder
    }
}
