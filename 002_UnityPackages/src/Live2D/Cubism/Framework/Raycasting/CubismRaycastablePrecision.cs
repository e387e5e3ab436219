namespace Live2D.Cubism.Framework.Raycasting
{
    /// <summary>
    /// Identifies the precision of raycasting.
    /// </summary>
    public enum CubismRaycastablePrecision
    {
        /// <summary>
        /// Trace precision to model's mesh's bounding boxes.
        /// </summary>
        BoundingBox,

        /// <summary>
        /// Trace precision to model's mesh's triangles.
        /// </summary>
        Triangles
    }
}
