/*
 * Fetches the user profile from the server. On a successful reply it overwrites the stored coin
 * balance with the first coin entry and sends a CoinRefresh event.
 */
using Business.Entity;
using Common.Application.Net;
using Common.System.Base.Data;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;


namespace Business.Utils
{
    public class UserInfo
    {
        public static void RequestInfo()
        {
            var requestBody = HttpCommonParams.CreateCustomParamaters();
            SingleTon<BusinessSDK>.Instance.RequestServerHelper()
                .PostRequest<UserMessageBean>(NetworkImp.TYPE_REQUEST_BUSINESS, HttpUrlConstant.UserInfo, requestBody, RequestResult);
        }

        /// <summary>
        /// A null reply, a nonzero ret, or a null or empty coin list changes nothing, and entries
        /// after the first are ignored. The count replaces the stored balance rather than adding to
        /// it, unlike the reward paths in UpgradeAdDialog.
        /// </summary>
        private static void RequestResult(UserMessageBean userMessageBean)
        {
            if (userMessageBean == null)
            {
                return;
            }

            if (userMessageBean.ret == 0)
            {
                var coinsList = userMessageBean.coinsList;
                if (coinsList != null && coinsList.Count > 0)
                {
                    PrefsUtils.SetCurrentCoins(coinsList[0].count);
                    SingleTon<EventManager>.Instance.SendEvent(EventID.CoinRefresh);
                }
            }
        }
    }
}
