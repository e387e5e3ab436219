/*
 * Recharge flow: list the products for a coin type, pay for one by numeric id, then verify the
 * resulting order, with each result arriving through a callback.
 */
using System;
using System.Collections.Generic;
using UnityPackages.Business.CmModel;

namespace UnityPackages.Business.CmLogic
{
    public interface IBusinessRecharge
    {
        void Init();

        void GetRechargeList(string coinType, Action<List<ProductBean>> action);

        void Recharge(int productId, Action<RechargeResult> action);

        void VerifyOrder(string orderId, int productIdWithInt, string message, Action<bool, string> action);
    }
}
