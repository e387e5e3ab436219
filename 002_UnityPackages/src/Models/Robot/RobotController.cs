/*
 * Controls the robot model. On start it fits the model to the screen, sets its click handler and
 * subscribes to level and experience changes from NumericalManager. It removes those subscriptions
 * in OnDestroy. A click opens ToolBoxScene through TransitionScene unless the upgrade dialog is
 * showing, and a level change plays the level-up state for the new level.
 */
using System.Collections.Generic;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using Models.Utils;
using Numerical;
using Scenes.Base;
using UnityEngine;

namespace Models.Robot
{
    public class RobotController : Base2DModelController
    {
        public Canvas foregroundCanvas;
        protected override void Start()
        {
            base.Start();
            // This replaces any click action held by ModelTouchHelper, so the robot's handler gets
            // taps on the model.
            ModelTouchHelper.ClickAction = OnClick;
            ModelTransformUtils.AdjustmentRobotTransform(transform);
            NumericalManager.GetInstance().RegisterLevelSubscriber(OnLevelUpdate);
            NumericalManager.GetInstance().RegisterExpSubscriber(OnExpChanged);
        }

        private void OnExpChanged(int exp)
        {
            KLog.Debug($"--- all exp = {NumericalManager.GetInstance().GetExperience()}, current add = {exp}");
        }

        private void OnClick(List<RaycastHit2D> hitInfos)
        {
            // Clicks are ignored while the upgrade dialog is showing, so the scene is not changed
            // under it.
            if (PrefsUtils.IsShowingUpgradeDialog())
            {
                return;
            }
            Scenes.Base.MSceneManager.LoadSceneAsync("ToolBoxScene", null, false, "TransitionScene", false);
        }

        protected override bool IsConsumeTouchEvent(Vector3 position)
        {
            // Same rule as the human model: only touches that miss the foreground canvas's UI are
            // handled here.
            return !RayCastCheckUtils.IsPositionOnUIComponent(uiCamera, foregroundCanvas, position);
        }

        private void OnLevelUpdate(int level)
        {
            // ChangeBaoState fires Reset, sets CurrentLevel to the new level, then fires LevelUp.
            ModelAnimationUtils.ChangeBaoState(gameObject, AnimationIds.Bao.LevelUp, level);
        }

        private void OnDestroy()
        {
            // Unsubscribing here stops NumericalManager from calling back into a destroyed
            // controller.
            base.OnDestroy();
            NumericalManager.GetInstance().UnregisterLevelSubscriber(OnLevelUpdate);
            NumericalManager.GetInstance().UnregisterExpSubscriber(OnExpChanged);
        }
    }
}
