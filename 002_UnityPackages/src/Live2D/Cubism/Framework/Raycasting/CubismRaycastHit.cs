using Live2D.Cubism.Core;
using UnityEngine;


namespace Live2D.Cubism.Framework.Raycasting
{
    /// <summary>
    /// Provides information about cast Cubism rays.
    /// </summary>
    public struct CubismRaycastHit
    {
        /// <summary>
        /// The collider first hit by the ray.
        /// </summary>
        public CubismDrawable Drawable;

        /// <summary>
        /// The point distance from origin of ray to hit.
        /// </summary>
        public float Distance;

        /// <summary>
        /// The point in model space where the ray hit the collider.
        /// </summary>
        public Vector3 LocalPosition;

        /// <summary>
        /// The point in world space where the ray hit the collider.
        /// </summary>
        public Vector3 WorldPosition;
    }
}
