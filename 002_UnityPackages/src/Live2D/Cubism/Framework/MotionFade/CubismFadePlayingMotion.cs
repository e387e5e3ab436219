using System;
using UnityEngine;
using Float = System.Single;




namespace Live2D.Cubism.Framework.MotionFade
{
    /// <summary>
    /// Informations of the under fade out playing (Animation) motion.
    /// </summary>
    [Serializable]
    public struct CubismFadePlayingMotion
    {
        /// <summary>
        /// Elapsed time since start of motion playback in seconds.
        /// </summary>
        [SerializeField]
        public Float StartTime;


        /// <summary>
        /// Motion finish time in seconds.
        /// </summary>
        [SerializeField]
        public Float EndTime;


        /// <summary>
        /// Fade-In start time.
        /// </summary>
        [SerializeField]
        public Float FadeInStartTime;


        /// <summary>
        /// Speed of motion playback.
        /// </summary>
        [SerializeField]
        [Range(0, float.MaxValue)]
        public Float Speed;


        /// <summary>
        /// Motion.
        /// </summary>
        [SerializeField]
        public CubismFadeMotionData Motion;
    }
}
