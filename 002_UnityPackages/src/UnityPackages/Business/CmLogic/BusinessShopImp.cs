/*
 * Makes shop requests. The props list is posted with the common parameters. StartShopPay posts the
 * product id and reduces the reply to two flags: whether the request succeeded, and whether
 * payment succeeded.
 */
using System;
using System.Collections.Generic;
using Common.Application.Net;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmNetwork;

namespace UnityPackages.Business.CmLogic
{
    // 商店：道具列表，金币购买（回调 请求是否成功, 是否购买成功；余额不足为 true, false）
    public class BusinessShopImp : IBusinessShop
    {
        /// <summary>
        /// The response code that means the purchase went through.
        /// </summary>
        private const int CODE_PAY_SUCCESS = 0;

        public void Init()
        {
        }

        public void GetShopPropsList(Action<PropsListBean> action)
        {
            RequestServerImp.PostForData(NetworkImp.TYPE_REQUEST_SHOP, HttpConst.GET_SHOP_PROPS_LIST_URL,
                HttpCommonParams.CreateCustomParamaters(), action);
        }

        public void StartShopPay(string propsId, Action<bool, bool> action)
        {
            Dictionary<string, object> paramaters = HttpCommonParams.CreateCustomParamaters();
            paramaters.Add("product_id", propsId);
            // A null reply gives (false, false), code 0 gives (true, true), and any other code
            // gives (true, false).
            RequestServerImp.PostForData<PayProposResultBean>(NetworkImp.TYPE_REQUEST_SHOP, HttpConst.PAY_SHOP_PROPS_URL, paramaters,
                result => action(result != null, result != null && result.code == CODE_PAY_SUCCESS));
        }
    }
}
