/*
 * On start, opens the "UiAlarmMain" UI under the UI manager's root transform.
 */
using UnityEngine;
using Common.Application;
using Common.System.Base.UI.Core;

namespace Scenes
{
	public class AlarmScene : MonoBehaviour
	{
		void Start()
		{
            UiManager.Instance.OpenUi("UiAlarmMain", null, UiManager.Instance.GetTransform());
		}
	}
}
