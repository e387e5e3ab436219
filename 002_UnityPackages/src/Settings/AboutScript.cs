/*
 * About page. OnInitUi wires three buttons found on the assigned images and text: one closes the
 * page, one copies a group number to the clipboard and shows a toast, and one opens the privacy
 * policy in a web view UI.
 */
using Common.Application.Widget;
using Common.System.Base.UI.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    /// <summary>
    /// About界面脚本
    /// </summary>
    public class AboutScript : BaseUi
    {
        public Image _back;
        public Image _contactUs;
        public Canvas _foregroundCanvas;
        public Text _protocolText;

        public override void OnInitUi()
        {
            var btnBack = _back.GetComponent<Button>();
            btnBack.onClick.AddListener(OnClickBack);
            Button contactUsBtn = _contactUs.GetComponent<Button>();
            contactUsBtn.onClick.AddListener(OnClickContactUs);
            Button protocolBtn = _protocolText.GetComponent<Button>();
            protocolBtn.onClick.AddListener(OnProtocolClicked);
        }

        private void OnClickBack()
        {
            // Closes this page by its registered name, which must match the "UiAbout" name the
            // settings page uses to open it.
            UiManager.Instance.CloseUi("UiAbout", true);
        }

        private void OnClickContactUs()
        {
            string qqNumbers = "100000000";
            // Overwrites the system clipboard, then shows a toast on the foreground canvas
            // confirming the copy.
            GUIUtility.systemCopyBuffer = qqNumbers;
            Common.Application.Widget.Toast.Show(_foregroundCanvas.gameObject, "Aii群号：" + qqNumbers + "已成功复制到剪切板", true);
        }

        private void OnProtocolClicked()
        {
            var param = new Dictionary<string, object>
            {
                {"url", "https://policies.example/privacy"}
            };

            UiManager.Instance.OpenUi("UiNormalWebview", param, UiManager.Instance.GetTransform());
        }
    }
}
