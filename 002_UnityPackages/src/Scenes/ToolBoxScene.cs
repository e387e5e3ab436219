/*
 * Plays the default background music and opens the "ToolboxRoot" UI when the scene starts, and
 * stops the music when the scene object is destroyed.
 */
using UnityEngine;
using Common.Application;
using Main;
using Common.System.Base.UI.Core;

namespace Scenes
{
	public class ToolBoxScene : MonoBehaviour
	{
		void Start ()
        {
            GlobalAudioController.GetInstance().PlayDefaultBgm();
            UiManager.Instance.OpenUi("ToolboxRoot", null,UiManager.Instance.GetTransform());
        }

        void OnDestroy()
        {
            GlobalAudioController.GetInstance().StopBgm();
        }
    }
}
