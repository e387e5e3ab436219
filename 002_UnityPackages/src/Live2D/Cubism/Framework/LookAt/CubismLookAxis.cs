namespace Live2D.Cubism.Framework.LookAt
{
    /// <summary>
    /// Axis to be considered when calculating look at orientation.
    /// </summary>
    public enum CubismLookAxis
    {
        /// <summary>Use x-component.</summary>
        X = 0,


        /// <summary>Use Y-component.</summary>
        Y,


        /// <summary>Use Z-component.</summary>
        Z
    }
}
