/*
 * A toolbox tile for the alarm. On Start it checks the alarm-clock permission once, then shows
 * either a repair-permission logo or the normal alarm logo and shows or hides the permission hint
 * text to match. On click it reports event 4 and loads "AlarmScene" with an extra telling whether
 * the permission needs repair.
 */
using System.Collections.Generic;
using Business.Report;
using Common.System.Base.Permission;
using Scenes.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Toolbox
{
    public class ToolboxAlarm : MonoBehaviour
    {
        public Image _item;
        public Image _logo;
        public Text _permissionText;
        private bool _needRepairPermission;
        
        public const string ExtraNeedCheckPermission = "extra_need_check_permission";

        void Start()
        {
            // The handler reads _needRepairPermission when it is clicked, so it carries the result
            // of the check made below.
            _item.GetComponent<Button>().onClick.AddListener(() =>
            {
                mate_cn_toolbox.DoReport(4);
                var extras = new Dictionary<string, object>
                {
                    [ExtraNeedCheckPermission] = _needRepairPermission
                };
                MSceneManager.LoadScene("AlarmScene", extras);
            });
            
            // Must run before the logo is chosen; otherwise the logo and text would use the
            // field's default of false.
            CheckAlarmPermission();
            const string prefix = "Drawable/ToolBoxScene/";
            string file = prefix + (_needRepairPermission ? "repair_permission" : "alarm_logo");
            _logo.sprite = Resources.Load<Sprite>( file );
            _permissionText.gameObject.SetActive(_needRepairPermission);
        }

        private void CheckAlarmPermission()
        {
            _needRepairPermission = !PermissionManager.Get().Check(PermissionScene.SceneAlarmClock);
            KLog.Error($"--- need repair permission = {_needRepairPermission}");
        }
    }
}
