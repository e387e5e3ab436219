/*
 * Holds one normalization range as a lower bound, an upper bound and a default value, all
 * serialized so Unity can store them.
 */
using System;
using UnityEngine;


namespace Live2D.Cubism.Framework.Physics
{
    /// <summary>
    /// Normalization info.
    /// </summary>
    [Serializable]
    public struct CubismPhysicsNormalizationTuplet
    {
        #region Fields

        [SerializeField]
        public float Maximum;

        [SerializeField]
        public float Minimum;

        [SerializeField]
        public float Default;

        #endregion
    }
}
