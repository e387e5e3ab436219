using System;
using UnityEngine;


namespace Live2D.Cubism.Framework.UserData
{
    /// <summary>
    /// Data contained by user data.
    /// </summary>
    [Serializable]
    public struct CubismUserDataBody
    {
        #region Fields

        /// <summary>
        /// ID of the user data.
        /// </summary>
        [SerializeField]
        public string Id;

        /// <summary>
        /// Value of the user data.
        /// </summary>
        [SerializeField]
        public string Value;

        #endregion
    }
}
