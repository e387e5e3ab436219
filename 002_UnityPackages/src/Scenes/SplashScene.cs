/*
 * Splash scene entry: Awake sets up logging and Loom before anything else runs, then Start opens
 * the "UiSplash" UI under the UI root.
 */
using Common.Application;
using Common.System.Base.UI.Core;
using Common.System.Utils;
using UnityEngine;

namespace Scenes
{
    public class SplashScene : BaseScene
    {
        private void Awake()
        {
            KLog.init();
            Loom.Initialize();
        }

        private void Start()
        {
            UiManager.Instance.OpenUi("UiSplash", null, UiManager.Instance.GetTransform());
        }
    }
}
