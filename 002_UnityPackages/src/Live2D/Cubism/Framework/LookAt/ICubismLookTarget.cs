using UnityEngine;




namespace Live2D.Cubism.Framework.LookAt
{
    /// <summary>
    /// Target to be looked at.
    /// </summary>
    public interface ICubismLookTarget
    {
        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <returns>Position.</returns>
        Vector3 GetPosition();


        /// <summary>
        /// Checks whether the look target is active.
        /// </summary>
        /// <returns><see langword="true"/> if active; else <see langword="false"/>.</returns>
        bool IsActive();
    }
}
