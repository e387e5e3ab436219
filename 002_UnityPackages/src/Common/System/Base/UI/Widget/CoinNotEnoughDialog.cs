/*
 * Prompts the player when coins run short, opened through UiManager as "UiCoinNotEnoughDialog".
 * ShowDialog opens it and remembers the parent. The cancel and outside buttons close it. The
 * charge button opens ChargeDialog under that same parent, passing the SourceBuyGoods source and
 * the stored recharge callback, then closes this prompt. OnDestroyUi drops both references.
 */
using Business.Report;
using Common.System.Base.UI.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Common.System.Base.UI.Widget {
    public class CoinNotEnoughDialog : BaseUi {
        public Button    cancelButtonUi;
        public Button    chargeButtonUi;
        public Button outsideButtonUi; 
        private Transform               _parent;
        
        ChargeDialog.OnRechargeCallBack _onRechargeCallBack;
        
        public static CoinNotEnoughDialog ShowDialog(Transform parent) {
            if (parent == null) {
                KLog.Debug("CoinNotEnoughDialog: parent is null.");
                return null;
            }
            // The caller sets the recharge callback afterwards through SetOnRechargeCallBack;
            // without it, ChargeDialog gets no completion callback.
            CoinNotEnoughDialog dialog = UiManager.Instance.OpenUi("UiCoinNotEnoughDialog", null, parent) as CoinNotEnoughDialog;
            dialog._parent = parent;
            return dialog;
        }

        public void SetOnRechargeCallBack(ChargeDialog.OnRechargeCallBack onRechargeCallBack) {
            _onRechargeCallBack = onRechargeCallBack;
        }

        public override void OnInitUi() {
            cancelButtonUi.onClick.AddListener(Dismiss);
            outsideButtonUi.onClick.AddListener(Dismiss);
            chargeButtonUi.onClick.AddListener(GotoCharge);
        }

        private void GotoCharge() {
            // ChargeDialog is opened under the remembered parent rather than under this prompt, so
            // it stays open after Dismiss closes the prompt.
            ChargeDialog.Show(_parent, mate_coin_recharge.SourceBuyGoods, _onRechargeCallBack);
            Dismiss();
        }

        private void Dismiss() {
            UiManager.Instance.CloseUi("UiCoinNotEnoughDialog", true);
        }

        public override void OnDestroyUi() {
            base.OnDestroyUi();
            _parent           = null;
            _onRechargeCallBack = null;
        }
    }
}
