namespace Live2D.Cubism.Framework.Physics
{
    /// <summary>
    /// Identifies the value to control the pendulum.
    /// </summary>
    public enum CubismPhysicsSourceComponent
    {
        /// <summary>
        /// X axis of translation.
        /// </summary>
        X,

        /// <summary>
        /// Y axis of translation.
        /// </summary>
        Y,

        /// <summary>
        /// Angle.
        /// </summary>
        Angle
    }
}
