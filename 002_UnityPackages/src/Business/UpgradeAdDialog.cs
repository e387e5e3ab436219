/*
 * Upgrade reward dialog that pays coins either directly or doubled through a rewarded video. Both
 * buttons first trim the stored experience to a multiple of 600 and post it to the upgrade
 * endpoint; the direct path then credits the coins and closes. The doubled path credits the same
 * first reward, keeps the returned order id and fetches a video. Once the video loads it posts an
 * ad-start request with that id to get a view id, and on completion it posts an ad-end request
 * with the view id to credit the extra coins. Any failure shows a toast and destroys the dialog.
 */
using Business.Entity;
using Business.Report;
using Business.Utils;
using Common.Application.Net;
using Common.Application.Widget;
using Common.System.Base.Data;
using Memory.model;
using Numerical;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo;
using UnityPackages.Business.CmRewardVideo.Interface;
using UnityEngine.Events;

namespace Business
{
    public class UpgradeAdDialog : MonoBehaviour, TTRewardVideoAdListener, TTRewardVideoAdInteractionListener
    {
        public GameObject memoryObj;
        public GameObject BaoLevalObj;
        public Button watchAdReceive;
        public Text directReceive;

        /// <summary>
        /// Set from the upgrade response in DoubleCoins and sent with the ad-start request once the
        /// video loads.
        /// </summary>
        private long orderId;
        /// <summary>
        /// Set from the ad-start response and sent with the ad-end request; it stays 0 if the start
        /// request fails before ever succeeding.
        /// </summary>
        private long viewId;
        private MemoryModel _memoryModel;
        /// <summary>
        /// Blocks a second button press while an upgrade request is in flight; both response
        /// handlers clear it.
        /// </summary>
        private bool isClick;
        /// <summary>
        /// True from the double-claim click until the video completes; OnApplicationFocus uses it
        /// to close the dialog when the user returns without finishing.
        /// </summary>
        private bool hasClickVideo;
        private void Start()
        {
            PrefsUtils.SetShowingUpgradeDialog(false);
            InitView();
            InitEvent();
        }
        /// <summary>
        /// Hides the level section when the config reports no level upgrade, and hides the memory
        /// section when it rewards zero fragments. Only in the second case is no memory chip
        /// collected; otherwise one chip is collected each time the dialog starts.
        /// </summary>
        private void InitView()
        {
            if (!NumericalConfig.GetInstance().IsBaoLevelUpgrade())
            {
                BaoLevalObj.SetActive(false);
            }
            if (NumericalConfig.GetInstance().GetNumOfRewardMemFrag() == 0)
            {
                memoryObj.SetActive(false);
                return;
            }
            _memoryModel=new MemoryModel();
            _memoryModel.CollectAChip();

        }
        private void InitEvent()
        {
            new mate_double_coin().setAction(mate_double_coin.ActionUpGradeDialogShow).report();
            watchAdReceive.onClick.AddListener(WatchAd);
            directReceive.GetComponent<Button>().onClick.AddListener(GetDirect);
            SingleTon<TTRewardVideoAdManagerAlone>.Instance.preloadRewardVideoAd(PlaceIdConstant.CoolingTimeAd, null);
        }
        /// <summary>
        /// Unlike GetDirect, this sets hasClickVideo before the request, so leaving the app and
        /// coming back from this point on closes the dialog.
        /// </summary>
        private void WatchAd()
        {
            if (isClick)
            {
                return;
            }
            hasClickVideo = true;
            isClick = true;
            new mate_double_coin().setAction(mate_double_coin.ActionClickDoubleGet).report();
            var requestBody = HttpCommonParams.CreateCustomParamaters();
            fitExp();
            requestBody.Add("exp", PrefsUtils.GetExperienceValue());
            SingleTon<BusinessSDK>.Instance.RequestServerHelper().PostRequest<UpGradeAddCoins>(NetworkImp.TYPE_REQUEST_BUSINESS,
                HttpUrlConstant.UpGradeCoins,
                requestBody,DoubleCoins);
        }
        // 对齐清除的经验值到600的倍数
        private void fitExp()
        {
            var oldExp = PrefsUtils.GetExperienceValue();
            if (oldExp % 600 == 0) return;
            // Example: 1450 becomes 1450 / 600 * 600 = 1200 under integer division, and the memory
            // value is then set to 600. A value that is already a multiple of 600, including 0,
            // returns above without touching either value.
            var newExp = oldExp / 600 * 600;
            PrefsUtils.SetExperienceValue(newExp);
            PrefsUtils.SetMemoryValue(600);
        }
        private void GoBack()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Sends the same request as WatchAd, but the response goes to AddCoinsDirect and no video
        /// follows.
        /// </summary>
        private void GetDirect()
        {
            if (isClick)
            {
             return;
          }
            isClick = true;
            new mate_double_coin().setAction(mate_double_coin.ActionClickGetDirect).report();

            var requestBody = HttpCommonParams.CreateCustomParamaters();
            fitExp();
            KLog.Debug("Experience: 请求服务器奖励, 当前经验值: " + PrefsUtils.GetExperienceValue());
            requestBody.Add("exp", PrefsUtils.GetExperienceValue());
            SingleTon<BusinessSDK>.Instance.RequestServerHelper().PostRequest<UpGradeAddCoins>(NetworkImp.TYPE_REQUEST_BUSINESS,
                HttpUrlConstant.UpGradeCoins,
                requestBody,AddCoinsDirect);
        }

        #region RewardVideo

        public void onAdError(int code, string message)
        {
            AdRequestError();
        }

        /// <summary>
        /// The ad-start request is sent only after the video has loaded, carrying the orderId that
        /// DoubleCoins stored.
        /// </summary>
        public void onRewardVideoAdLoad(TTRewardVideoAdAlone rewardVideoAd)
        {
            KLog.Debug("onRewardVideoAdLoad");
            SingleTon<TTRewardVideoAdManagerAlone>.Instance.showRewardVideoAd(rewardVideoAd.getmPlaceId(), this);

            var requestBody = HttpCommonParams.CreateCustomParamaters();
            requestBody.Add("order_id", orderId);
            KLog.Debug("onAdShow order_id==" + orderId);
            SingleTon<BusinessSDK>.Instance.RequestServerHelper().PostRequest<CoolingTimeAdStart>(NetworkImp.TYPE_REQUEST_BUSINESS,
                HttpUrlConstant.UpGradeAdStart,
                requestBody,NotifyStartResult);
        }

        public void onRewardVideoCached()
        {
        }

        public void onAdShow()
        {
            KLog.Debug("onAdShow");
        }

        public void onAdVideoBarClick()
        {
        }

        public void onAdClose()
        {}

        public void onVideoComplete()
        {
            KLog.Debug("onVideoComplete");
            // Cleared first so the refocus after the video does not close the dialog before the
            // ad-end response arrives.
            hasClickVideo = false;
            var requestBody = HttpCommonParams.CreateCustomParamaters();
            requestBody.Add("view_id", viewId);
            KLog.Debug("onVideoComplete view_id==" + viewId);
            SingleTon<BusinessSDK>.Instance.RequestServerHelper().PostRequest<CoolingTimeAdEnd>(NetworkImp.TYPE_REQUEST_BUSINESS,
                HttpUrlConstant.UpGradeAdEnd,
                requestBody,NotifyEndResult);
        }

        public void onVideoError()
        {
            AdRequestError();
        }

        /// <summary>
        /// On failure viewId keeps its previous value.
        /// </summary>
        private void NotifyStartResult(CoolingTimeAdStart watchAd)
        {
            if (watchAd == null || watchAd.ret != 0)
            {
                return;
            }

            if (watchAd.ret == 0)
            {
                viewId = watchAd.id;
            }
        }

        /// <summary>
        /// A failed end request closes the dialog with the video-error toast; on success the extra
        /// coins are credited and the dialog closes.
        /// </summary>
        private void NotifyEndResult(CoolingTimeAdEnd adEnd)
        {
            if (adEnd == null || adEnd.ret != 0)
            {
                AdRequestError();
                return;
            }
            if (adEnd.ret == 0)
            {

                UpdateCoin(adEnd.coin);
                Toast.Show(transform.parent.gameObject, "领取成功，可在衣橱中查看金币", true);
                new mate_double_coin().setAction(mate_double_coin.ActionDoubleGetSuccess).report();
                GoBack();
            }
        }

        #endregion
       


        private void OnApplicationFocus(bool hasFocus)
        {
            KLog.Debug("OnApplicationFocus");
            if (!hasFocus)
            {
                KLog.Debug("没有焦点，返回");
                return;
            }
            
            //点击激励视频但未看完就回到当前对话框，直接关闭对话框；看完的由结束请求的回调关闭
            if (hasClickVideo)
            {
                KLog.Debug("点击过激励视频，重新进入时关闭对话框");
                GoBack();
            }
        }
        

        /// <summary>
        /// On failure the upgrade is reset and the dialog closes. On success the coins are
        /// credited; a memory-full count of exactly 1 then ends the upgrade and sends EndTime,
        /// while any other count sends StartTime through UpgradeSuccess. The dialog closes in both
        /// cases.
        /// </summary>
        private void AddCoinsDirect(UpGradeAddCoins addCoins)
        {
            isClick = false;
            if (addCoins == null || addCoins.ret != 0)
            {
                ResetUpgrade();
                return;
            }

            if (addCoins.ret == 0)
            {
                KLog.Debug("AddCoinsDirect");
                UpdateCoin(addCoins.coin);
                Toast.Show(transform.parent.gameObject, "领取成功，可在衣橱中查看金币", true);
                new mate_double_coin().setAction(mate_double_coin.ActionGetDirectSuccess).report();
                if (PrefsUtils.GetMemoryFullTimes() == 1)
                {
                    PrefsUtils.SetIsUpgrading(false);
                    KLog.Debug("AddCoinsDirect GetMemoryFullTimes");
                    SingleTon<EventManager>.Instance.SendEvent(EventID.EndTime);
                    GoBack();
                }
                else
                {
                    UpgradeSuccess();
                    GoBack();
                }
            }
        }

        /// <summary>
        /// Credits the first reward and sends StartTime before any video is shown, so a later ad
        /// error loses only the extra coins. The order id is stored before fetching because
        /// onRewardVideoAdLoad sends it.
        /// </summary>
        private void DoubleCoins(UpGradeAddCoins addCoins)
        {
            isClick = false;
            if (addCoins == null || addCoins.ret != 0)
            {
                ResetUpgrade();
                return;
            }

            if (addCoins.ret == 0)
            {
                KLog.Debug("DoubleCoins");
                orderId = addCoins.orderId;
                UpdateCoin(addCoins.coin);
                UpgradeSuccess();
                SingleTon<TTRewardVideoAdManagerAlone>.Instance.fetchRewardVideoAd(PlaceIdConstant.UpGradeAd,
                     this);
            }
        }

        /// <summary>
        /// Failure path of both upgrade requests: it clears the upgrading flag, sends EndTime and
        /// closes the dialog.
        /// </summary>
        private void ResetUpgrade()
        {
            Toast.Show(transform.parent.gameObject, "网络错误", false);
            PrefsUtils.SetIsUpgrading(false);
            SingleTon<EventManager>.Instance.SendEvent(EventID.EndTime);
            GoBack();
        }
        
        /// <summary>
        /// Adds the reward to the locally stored balance; for example, a stored 120 plus a reward
        /// of 30 stores 150.
        /// </summary>
        private void UpdateCoin(long coin)
        {
            PrefsUtils.SetCurrentCoins(PrefsUtils.GetCurrentCoins() +coin);
        }

        private void UpgradeSuccess()
        {
            SingleTon<EventManager>.Instance.SendEvent(EventID.StartTime);
            KLog.Debug("UpgradeSuccess");
        }
        
        /// <summary>
        /// Closes the dialog without touching coins that DoubleCoins has already credited.
        /// </summary>
        private void AdRequestError()
        {
            Toast.Show(transform.parent.gameObject, "激励视频观看异常", false);
            GoBack();
        }
    }
}
