/*
 * Controls the human Live2D model: it fits the model's position and scale to the screen on start
 * and handles a touch only when it does not land on UI in the foreground canvas.
 */
using Common.System.Base.UI.Core;
using Main;
using Models.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Models.Human
{
    public class HumanController : BaseLive2DModelController
    {
        public Canvas foregroundCanvas;
        
        private GameObject _messageBox;
        
        protected override void Start()
        {
            base.Start();
            ModelTransformUtils.AdjustmentHumanTransform(transform);
        }

        protected override bool IsConsumeTouchEvent(Vector3 position)
        {
            // Returns true only for touches that miss every UI element of foregroundCanvas, so
            // buttons over the model keep their clicks.
            return !RayCastCheckUtils.IsPositionOnUIComponent(uiCamera, foregroundCanvas, position);
        }
    }
}
