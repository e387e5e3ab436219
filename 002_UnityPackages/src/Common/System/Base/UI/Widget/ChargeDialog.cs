/*
 * A coin recharge dialog that exists as at most one shared instance. Show instantiates the prefab
 * under the given parent on the first call, adds this component, and stores the source id and the
 * completion callback. Start then requests the product list and fills the grid with one
 * ChargeCoinItem per product. Each item's result codes come back to ChargeCallBack, which shows a
 * toast and sends a report. Dismiss destroys the dialog and hands the last recorded result to the
 * completion callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Application.Widget;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using Business.Report;

namespace Common.System.Base.UI.Widget {
    public class ChargeDialog : MonoBehaviour {
        public delegate void OnRechargeCallBack(bool isRechargeSuccess);

        private OnRechargeCallBack _onRechargeCallBack;

        private const string ChargeDialogPrefabName = "ChargeDialog";
        /// <summary>
        /// The shared dialog object; while it exists, Show reuses it instead of creating another.
        /// </summary>
        private static GameObject _instance;
        private Button _close;

        /// <summary>
        /// The outcome of the most recent purchase. It stays false until a 101 arrives and is reset
        /// by a later 102 or 103.
        /// </summary>
        private bool _chargeSuccess;
        private int _sourceFrom;

        private void Start()
        {
            // The close button sits on the dialog root itself, so a click on the root dismisses
            // the dialog.
            _close = transform.GetComponent<Button>();
            _close.onClick.AddListener(Dismiss);

            // Start runs after Show has set _sourceFrom on the new instance, so the list items and
            // the show report carry the source.
            GetReChargeData();
            RechargeReport(mate_coin_recharge.ActionShow, "0", 0);
        }

        /// <summary>
        /// A null or empty list leaves the grid empty.
        /// </summary>
        private void ShowItemView(List<ProductBean> productBeans)
        {
            if (productBeans == null || productBeans.Count == 0)
            {
                return;
            }

            GameObject itemPre = Resources.Load<GameObject>("Prefabs/ToolBox/ChargeCoinItem");
            Transform itemContainer = transform.Find("BackgroundImage/Grid").GetComponent<Transform>();
            foreach (ProductBean productBean in productBeans)
            {
                itemPre = Instantiate(itemPre, itemContainer, false);
                ChargeCoinItem chargeCoinItem = itemPre.GetComponent<ChargeCoinItem>();
                chargeCoinItem.SetCoinData(productBean);
                chargeCoinItem.SetChargeCallBack(ChargeCallBack);
                // Each item gets the dialog's source so that its click report matches the dialog's
                // reports.
                chargeCoinItem.SetSourceFrom(_sourceFrom);
            }
        }

        private void GetReChargeData()
        {
            KLog.Debug("GetReChargeData");
            SingleTon<BusinessSDK>.Instance.RechargeHelper().GetRechargeList("1", ShowItemView);
        }

        /// <summary>
        /// The codes are the ones ChargeCoinItem sends. Cancel (102) and failure (103) show the
        /// same toast and are told apart only in the report; any other code is ignored.
        /// </summary>
        private void ChargeCallBack(int chargeResult, ProductBean productBean)
        {
            if (chargeResult == 103)
            {
                _chargeSuccess = false;
                Toast.Show(gameObject, "充值失败，请重试一下", false);
                RechargeReport(103, productBean.id.ToString());
            }else if (chargeResult == 102)
            {
                _chargeSuccess = false;
                Toast.Show(gameObject, "充值失败，请重试一下", false);
                RechargeReport(102, productBean.id.ToString());
            }else if (chargeResult == 101)
            {
                _chargeSuccess = true;
                Toast.Show(gameObject, $"充值成功，金币+{productBean.coinNum}",true);
                RechargeReport(101, productBean.id.ToString());
            }
        }

        private void Dismiss()
        {
            if (_instance == null)
            {
                return;
            }

            Destroy(_instance);
            // The completion callback fires after Destroy is requested and receives only the last
            // purchase's result.
            _onRechargeCallBack?.Invoke(_chargeSuccess);
            RechargeReport(mate_coin_recharge.ActionClose, "0", 0);
        }

        /// <summary>
        /// When the dialog is already open, Show only replaces the callback and the source id.
        /// </summary>
        public static void Show(Transform parent, int source, OnRechargeCallBack onRechargeCallBack = null)
        {
            if (parent == null)
            {
                return;
            }

            if (_instance == null)
            {
                _instance = Resources.Load<GameObject>("Prefabs/ToolBox/ChargeDialog");
                _instance = Instantiate(_instance, parent, false);
                _instance.AddComponent<ChargeDialog>();
            }

            ChargeDialog chargeDialog = _instance.GetComponent<ChargeDialog>();
            chargeDialog._onRechargeCallBack = onRechargeCallBack;
            chargeDialog._sourceFrom = source;
        }

        /// <summary>
        /// Every report from this dialog carries the current _sourceFrom; the pay way defaults to
        /// ActionPayWayWeiXin, and open and close reports pass 0 instead.
        /// </summary>
        private void RechargeReport(int action, string itemId, int payWay = mate_coin_recharge.ActionPayWayWeiXin)
        {
            new mate_coin_recharge().SetAction(action).SetItemId(itemId).SetPayWay(payWay).SetSource(_sourceFrom).report();
        }
    }
}
