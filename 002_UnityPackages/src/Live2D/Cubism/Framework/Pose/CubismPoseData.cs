using Live2D.Cubism.Core;

namespace Live2D.Cubism.Framework.Pose
{
    /// <summary>
    /// Settings for the pose component.
    /// </summary>
    public struct CubismPoseData
    {
        /// <summary>
        /// Apply pose to
        /// </summary>
        public CubismPosePart PosePart;
        /// <summary>
        /// The managed part to be controlled by the component.
        /// </summary>
        public CubismPart Part;
        /// <summary>
        /// List of parts in the same group shown and hidden at the same time.
        /// </summary>
        public CubismPart[] LinkParts;

        /// <summary>
        /// Part opacity.
        /// </summary>
        public float Opacity;
    }
}
