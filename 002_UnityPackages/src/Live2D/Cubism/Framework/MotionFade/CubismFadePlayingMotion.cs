using System;
using UnityEngine;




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
        public float StartTime;


        /// <summary>
        /// Motion finish time in seconds.
        /// </summary>
        [SerializeField]
        public float EndTime;


        /// <summary>
        /// Fade-In start time.
        /// </summary>
        [SerializeField]
        public float FadeInStartTime;


        /// <summary>
        /// Speed of motion playback.
        /// </summary>
        [SerializeField]
        [Range(0, float.MaxValue)]
        public float Speed;


        /// <summary>
        /// Motion.
        /// </summary>
        [SerializeField]
        public CubismFadeMotionData Motion;
    }
}
