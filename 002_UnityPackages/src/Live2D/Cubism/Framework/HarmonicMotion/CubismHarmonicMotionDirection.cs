/*
 * Direction of a harmonic motion: Left is 0, then Right is 1 and Centric is 2.
 */
namespace Live2D.Cubism.Framework.HarmonicMotion
{
    /// <summary>
    /// Direction for a harmonic motion.
    /// </summary>
    public enum CubismHarmonicMotionDirection
    {
        Left = 0,
        Right,
        Centric,
    }
}
