/*
 * Pairs the ranges used to normalize pendulum position and angle, each given as a maximum, minimum
 * and default.
 */
using System;
using UnityEngine;


namespace Live2D.Cubism.Framework.Physics
{
    /// <summary>
    /// Normalization wrapper.
    /// </summary>
    [Serializable]
    public struct CubismPhysicsNormalization
    {
        #region Fields

        [SerializeField]
        public CubismPhysicsNormalizationTuplet Position;

        [SerializeField]
        public CubismPhysicsNormalizationTuplet Angle;

        #endregion
    }
}
