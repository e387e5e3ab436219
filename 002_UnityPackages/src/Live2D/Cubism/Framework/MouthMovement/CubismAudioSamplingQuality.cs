namespace Live2D.Cubism.Framework.MouthMovement
{
    /// <summary>
    /// Quality of audio sampling.
    /// </summary>
    public enum CubismAudioSamplingQuality
    {
        /// <summary>
        /// High quality.
        /// </summary>
        High,

        /// <summary>
        /// Very high quality.
        /// </summary>
        VeryHigh,

        /// <summary>
        /// Maximum quality.
        /// </summary>
        Maximum
    }
}
