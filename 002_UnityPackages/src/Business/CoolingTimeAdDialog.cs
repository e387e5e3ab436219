/*
 * Dialog offering a rewarded video to end a waiting time. Show instantiates the panel once and
 * adds this component, and Start wires the buttons based on the remaining daily watches. Watching
 * fetches an ad; when it loads, the ad is shown and a start request returns a view id. When the
 * video completes, a finish request sends that id back. A successful finish raises EndTime, stores
 * the new remaining count, reports and closes; failures show a toast.
 */
using System.Collections.Generic;
using Business.Entity;
using Business.Utils;
using Common.System.Base.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo;
using UnityPackages.Business.CmRewardVideo.Interface;
using UnityPackages.Business.CmUtils;
using ToastScript = Common.Application.Widget.ToastScript;
using Toast = Common.Application.Widget.Toast;

namespace Business
{
    /// <summary>
    /// Acts as both the ad load listener and the playback listener, so every SDK callback for the
    /// ad arrives on this instance.
    /// </summary>
    public class CoolingTimeAdDialog : MonoBehaviour, TTRewardVideoAdListener, TTRewardVideoAdInteractionListener
    {
        /// <summary>
        /// Through setSource, SourceFromTime is reported as source 1 and SourceFromChat as source
        /// 2.
        /// </summary>
        public enum Source
        {
            SourceFromTime = 0,
            SourceFromChat = 1
        }

        /// <summary>
        /// The one open dialog, kept static so Show can refuse to open a second.
        /// </summary>
        private static GameObject _current; 


        /// <summary>
        /// These public fields are looked up again by path in InitView, so anything set in the
        /// inspector is replaced.
        /// </summary>
        public Text closeText;
        public Button watchAdButton;
        public Text timesText;
        private Text btnText;
        private Text decribeText;

        /// <summary>
        /// View id from the start response; it stays 0 until a successful start response sets it.
        /// </summary>
        private long id;

        /// <summary>
        /// Static because Show sets it before the component exists; the latest Show wins.
        /// </summary>
        private static int mSource; 

        private static void setSource(Source source)
        {
            switch (source)
            {
                case Source.SourceFromTime:
                    mSource = Report.mate_unlock_time.SourceFromTime;
                    break;
                case Source.SourceFromChat:
                    mSource = Report.mate_unlock_time.SourceFromChat;
                    break;
                default:
                    break;
            }
        }

        public static void Show(Transform parent, Source source)
        {
            // The source is set even when parent is null and nothing opens.
            setSource(source);
            if (parent == null)
            {
                return;
            }

            // A second Show while a dialog is open changes only the source.
            if (_current == null)
            {
                GameObject prefab = Resources.Load<GameObject>("Prefabs/Business/CoolingTimePanel");
                _current = GameObject.Instantiate(prefab, parent, false);
                // The component is added at runtime, so Unity calls its Start before its first
                // update, and the view wiring happens there.
                _current.AddComponent<CoolingTimeAdDialog>();
            }
        }

        /// <summary>
        /// Destroys the shared dialog object, which is this component's own object, and clears the
        /// slot so Show can open a new one.
        /// </summary>
        public void Dismiss()
        {
            if (_current == null)
            {
                return;
            }
            Destroy(_current);
            _current = null;
        }

        private void Start()
        {
            InitView();
            InitEvent();
        }

        private void InitView()
        {
            // These paths must match the CoolingTimePanel prefab; a missing child makes Find
            // return null and GetComponent throw.
            closeText = transform.Find("Panel/CloseText").GetComponent<Text>();

            watchAdButton = transform.Find("Panel/WatchButton").GetComponent<Button>();

            timesText = transform.Find("Panel/TimesButton/Text").GetComponent<Text>();

            btnText = watchAdButton.GetComponentInChildren<Text>();

            decribeText = transform.Find("Panel/Describe").GetComponent<Text>();
        }

        private void InitEvent()
        {
            // Remaining watches for today, shown in timesText.
            var leftTimes = PrefsUtils.GetCurrentDayLastWatchTimes();
            timesText.text = "今日剩余" + leftTimes + "次";

            // With none left, the close text is hidden and the main button only closes the dialog;
            // otherwise both the close text and the watch button are wired.
            if (leftTimes == 0)
            {
                NoTimesUi();
            }
            else
            {
                closeText.GetComponent<Button>().onClick.AddListener(GoBack);
                watchAdButton.onClick.AddListener(WatchAd);
            }
            // Action 1 is reported each time the dialog starts, whichever branch ran.
            new Report.mate_unlock_time().setAction(Report.mate_unlock_time.ActionShowDialog).setSource(mSource).report();
        }

        private void NoTimesUi()
        {
            closeText.gameObject.SetActive(false);

            btnText.text = "好的";

            decribeText.text = "今天看视频次数已经用完了哦";

            watchAdButton.onClick.AddListener(GoBack);
        }

        private void GoBack()
        {
            Dismiss();
        }

        private void WatchAd()
        {
            KLog.Debug("WatchAd");

            new Report.mate_unlock_time().setAction(Report.mate_unlock_time.ActionClickWatchAd).setSource(mSource).report();
            // Action 2 is reported on the click, before the ad loads.
            TTRewardVideoAdManagerAlone.Instance.fetchRewardVideoAd("YOUR_REWARD_VIDEO_AD_ID",this);
        }

        //TTRewardVideoAdListener 1
        public void onAdError(int code, string message)
        {
            KLog.Debug("onAdError code==" + code + "***message==" + message);
            AdRequestError();
        }
        //TTRewardVideoAdListener 2
        public void onRewardVideoAdLoad(TTRewardVideoAdAlone rewardVideoAd)
        {
            // Shows the ad and, at the same time, asks the server to open a view; the answer
            // arrives in NotifyStartResult.
            KLog.Debug("onRewardVideoAdLoad");
            //加载视频资料，准备播放

            TTRewardVideoAdManagerAlone.Instance.showRewardVideoAd(rewardVideoAd.getmPlaceId(),this);


            Dictionary<string, object> paramaters = Common.Application.Net.HttpCommonParams.CreateCustomParamaters();

            BusinessSDK.Instance.RequestServerHelper().PostRequest<CoolingTimeAdStart>(NetworkImp.TYPE_REQUEST_BUSINESS, "https://api.example/1/api/ad/cool/start", paramaters, NotifyStartResult);
        }

        //TTRewardVideoAdListener 3
        public void onRewardVideoCached()
        {
            KLog.Debug("onRewardVideoCached");
        }

        //TTRewardVideoAdInteractionListener1 //视频广告开始播放
        public void onAdShow()
        {
            KLog.Debug("onAdShow");
        }

        //TTRewardVideoAdInteractionListener2
        public void onAdVideoBarClick()
        {
            KLog.Debug("onAdVideoBarClick");
        }

        //TTRewardVideoAdInteractionListener3
        public void onAdClose()
        {
            KLog.Debug("onAdClose");
        }

        //TTRewardVideoAdInteractionListener4
        public void onVideoComplete()
        {
            KLog.Debug("onVideoComplete");

            // A fresh common parameter set plus view_id, the id saved from the start response.
            Dictionary<string, object> paramaters = Common.Application.Net.HttpCommonParams.CreateCustomParamaters();

            paramaters.Add("view_id", id);
            BusinessSDK.Instance.RequestServerHelper().PostRequest<CoolingTimeAdEnd>(NetworkImp.TYPE_REQUEST_BUSINESS, "https://api.example/1/api/ad/cool/finish", paramaters, NotifyEndResult);
        }

        //TTRewardVideoAdInteractionListener5
        public void onVideoError()
        {
            KLog.Debug("onVideoError ");
            AdRequestError();
        }

        /// <summary>
        /// A null response or a nonzero ret shows a network error toast and leaves id unchanged.
        /// </summary>
        private void NotifyStartResult(CoolingTimeAdStart watchAd)
        {
            if (watchAd == null || watchAd.ret != 0)
            {
                // The toast goes under the dialog's parent rather than the dialog, so it is not
                // destroyed by Dismiss.
                Toast.Show(this.transform.parent.gameObject, "网络错误", false);
                return;
            }

            if (watchAd.ret == 0)
            {
                id = watchAd.id;
            }
        }

        /// <summary>
        /// On ret 0 it raises EndTime, stores reduceTimes as today's remaining count, reports
        /// action 3 and closes. Otherwise it shows a toast and the dialog stays open.
        /// </summary>
        private void NotifyEndResult(CoolingTimeAdEnd adEnd)
        {
            if (adEnd == null || adEnd.ret != 0)
            {
                Toast.Show(this.transform.parent.gameObject, "网络错误", false);
                return;
            }

            if (adEnd.ret == 0)
            {
                EventManager.Instance.SendEvent(EventID.EndTime, null);
                PrefsUtils.SetCurrentDayLastWatchTimes(adEnd.reduceTimes);
                new Report.mate_unlock_time().setAction(Report.mate_unlock_time.ActionUnlockSuccess).setSource(mSource).report();
                GoBack();
            }
        }

        //请求广告失败
        private void AdRequestError()
        {
            // Used for both load and playback errors; the dialog stays open with its buttons still
            // wired.
            Toast.Show(this.transform.parent.gameObject, "激励视频观看异常", false);
        }
    }
}
