/*
 * Applies a skin by writing its id to the model's "Parameters/Param" Cubism parameter.
 */
using Live2D.Cubism.Core;
using UnityEngine;

namespace Models.Skins
{
    public static class ModelSkinUtils
    {
        /// <summary>
        /// Returns false without changing anything for a null model or the -1 id, otherwise sets
        /// the parameter and returns true.
        /// </summary>
        public static bool Change(CubismModel model, int skinId)
        {
            if (model == null || skinId == -1) {
                return false;
            }
            model.transform.Find("Parameters/Param").GetComponent<CubismParameter>().Value = skinId;
            return true;
        }
    }
}
