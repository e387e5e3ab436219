/*
 * Holds the human model's chosen skin id, loads it from PrefsUtils under "aii" on start and saves
 * it back on request. The id is written to the Live2D model every LateUpdate through
 * ModelSkinUtils.
 */
using Common.System.Base.Data;
using Live2D.Cubism.Core;
using UnityEngine;

namespace Models.Skins
{
    public class ModelSkinController : MonoBehaviour
    {
        /// <summary>
        /// Setting Skin only stores the id; the model changes at the next LateUpdate, and SaveSkin
        /// must be called to keep the choice.
        /// </summary>
        public int Skin
        {
            get => _currentSkinId;
            set
            {
                if (_currentSkinId == value) {
                    return;
                }
                _currentSkinId = value;
            }
        }

        /// <summary>
        /// -1 means no skin chosen; ChangeSkin and ModelSkinUtils.Change both skip it.
        /// </summary>
        private int _currentSkinId = -1;
        private CubismModel _model;
        
        public void SaveSkin()
        {
            PrefsUtils.SetCurrentHumanSkin(_currentSkinId, "aii");
        }
        
        public int GetSavedSkin()
        {
            return PrefsUtils.GetCurrentHumanSkin("aii");
        }
        
        private void Start()
        {
            _model = GetComponent<CubismModel>();
            _currentSkinId = PrefsUtils.GetCurrentHumanSkin("aii");
        }

        private void ChangeSkin()
        {
            if (_currentSkinId == -1 || _model == null)
            {
                return;
            }
            ModelSkinUtils.Change(_model, _currentSkinId);
        }
        
        /// <summary>
        /// The skin parameter is written again every frame, so it keeps the chosen id even if
        /// something else sets it earlier in the frame.
        /// </summary>
        private void LateUpdate()
        {
            ChangeSkin();
        }
    }
}
