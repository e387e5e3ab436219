namespace Live2D.Cubism.Framework.UserData
{
    /// <summary>
    /// Identifies the target type of user data.
    /// </summary>
    public enum CubismUserDataTargetType
    {
        /// <summary>
        /// The target type of user data is ArtMesh.
        /// </summary>
        ArtMesh,
    }
}
