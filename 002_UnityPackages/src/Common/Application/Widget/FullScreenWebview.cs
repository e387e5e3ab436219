/*
 * Shows a full-screen web page: it loads the "url" argument, closes "UiFullScreenWebview" on any
 * message from the page, and declines every close request from the view.
 */
using Common.System.Base.UI.Core;

namespace Common.Application.Widget
{
	public class FullScreenWebview : BaseUi
    {
        public UniWebView _webView;
		
		public override void OnInitUi()
		{
			var url = Arguments["url"] as string;
			_webView.OnMessageReceived += (UniWebView view, UniWebViewMessage message) =>
			{
				UiManager.Instance.CloseUi("UiFullScreenWebview", true);
			};
			_webView.Load(url, false);
			_webView.OnShouldClose += (UniWebView view) =>
			{
                return false;
			};
			_webView.Show();
		}
    }
}
