/*
 * Shows a web page with a back button: the button closes "UiNormalWebview" through UiManager, the
 * "url" argument is loaded into the web view, and the view's own close requests are always
 * declined.
 */
using Common.System.Base.UI.Core;
using UnityEngine.UI;

namespace Common.Application.Widget
{
	public class NormalWebviewScript : BaseUi
    {
        public Image _back;
        public UniWebView _webView;
		
		public override void OnInitUi()
		{

            _back.GetComponent<Button>().onClick.AddListener(() =>
            {
                UiManager.Instance.CloseUi("UiNormalWebview", true);
            });
            
			var url = Arguments["url"] as string;
			_webView.Load(url, false);
			_webView.OnShouldClose += (UniWebView view) =>
			{
                return false;
			};
			_webView.Show();
		}
    }
}
