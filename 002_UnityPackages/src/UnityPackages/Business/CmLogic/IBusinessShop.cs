/*
 * Shop service: fetch the props list, then start payment for one prop by its string id.
 */
using System;
using UnityPackages.Business.CmModel;

namespace UnityPackages.Business.CmLogic
{
    public interface IBusinessShop
    {
        void Init();

        void GetShopPropsList(Action<PropsListBean> action);

        void StartShopPay(string propsId, Action<bool, bool> action);
    }
}
