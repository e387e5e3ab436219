/*
 * Drives the wardrobe screen: it lists goods by tab, previews a checked suit on the character, and
 * saves or buys the checked item. OnInitUi wires the list, the tabs and the back, coin and save
 * buttons, then either runs the guide chat or checks the first tab after a frame. The checked item
 * goes from the list click into _goodsOfWannaSave on save. Owned or free items are saved at once,
 * while priced ones go through BuyDialog, StartShopPay and ShopCallBack, which all read that same
 * field. A direct save and a successful purchase both store ownership and preference, save the
 * skin, refresh user info and show the saved prompt, and analytics events are sent at each step.
 */
using System.Collections;
using System.Collections.Generic;
using Business.Utils;
using Business.Report;
using Common.Application;
using Common.Application.Widget;
using Common.System.Base;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using Common.System.Base.UI.Widget;
using Models.Skins;
using Story.Scenes;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using Wardrobe.entity;
using Wardrobe;
using Wardrobe.model;
using Wardrobe.report;

namespace Wardrobe
{
public class WardrobeRootPanelScript : BaseUi {
    private const string Tag = "WardrobeRootPanelScript";
    /// <summary>
    /// Supplies the goods list for each tab and stores owned goods and preferences.
    /// </summary>
    private readonly GoodsModel _model = new GoodsModel();
    /// <summary>
    /// Passed to the main-scene transition when leaving while in guide mode.
    /// </summary>
    public Camera _camera;

    [SerializeField] private Transform m_BackImage;

    [SerializeField] private Transform m_GoldCoinPanel;
    /// <summary>
    /// Looked up in OnInitUi, so it is null before then, which OnCoinRefresh checks.
    /// </summary>
    [System.NonSerialized] private Text _mGoldCoinText;

    [SerializeField] private Transform m_CharacterPanel;

    [SerializeField] private TabLayoutUi m_TabLayout;
    [SerializeField] private Transform m_GoodsScrollView;
    /// <summary>
    /// Content of the goods ScrollRect, which carries the GoodsListAdapter.
    /// </summary>
    [System.NonSerialized] private Transform _mContentTransform;
    [SerializeField] private Transform SaveBtnUi;
    [SerializeField] private ChatMessageView SavePromptUi;

    [SerializeField] private Canvas foregroundCanvas;

    private GoodsListAdapter _goodsListAdapter;
    /// <summary>
    /// Changes how back navigation works, skips the saved prompt and makes a save notify the story
    /// guide.
    /// </summary>
    private bool _isGuide = false;
    public ModelSkinController SkinController;

    /// <summary>
    /// Cached suit list, loaded on the first visit to tab 0 and reused while it is non-empty; the
    /// hair style and background lists are fetched again on every click.
    /// </summary>
    private List<WrappedGoods> _suitList = new List<WrappedGoods>();

    /// <summary>
    /// The item being saved or bought. It is set in ClickSaveButton and read by the buy-dialog and
    /// shop callbacks, so those callbacks rely on a save click having set it.
    /// </summary>
    private WrappedGoods _goodsOfWannaSave = null;

    void Start()
    {
        // Unregistered in OnDestroy, so the coin label follows coin changes only while this panel
        // exists.
        EventManager.Instance.RegisterEvent(EventID.CoinRefresh, OnCoinRefresh);
    }

    #region UI callbacks

    public override void OnInitUi()
    {
        mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_show,"",-1);

        // Guide mode is on only when the opener passed need_show_guide equal to 1, which
        // WardrobeScene takes from the scene's guide parameter.
        _isGuide = GetParam<int>("need_show_guide") == 1;
        _mGoldCoinText = m_GoldCoinPanel.Find("CoinAmountText").GetComponent<Text>();
        _mGoldCoinText.text = "" + PrefsUtils.GetCurrentCoins();

        _mContentTransform = m_GoodsScrollView.GetComponent<ScrollRect>().content;
        _goodsListAdapter = _mContentTransform.GetComponent<GoodsListAdapter>();
        // Invalid, coming-soon or already checked items are ignored; otherwise the clicked item
        // becomes the only checked one, the list is redrawn, and a suit is previewed.
        _goodsListAdapter.SetOnItemClickListener((index, goods) =>
        {
            if (!WrappedGoods.IsValid(goods) || goods.Bean.IsComingSoon) {
                return;
            }

            if (goods.IsChecked) {
                return;
            }

            // Single selection: clicking the third item sets IsChecked to true on it and to false
            // on every other item in the current list.
            foreach (var item in _goodsListAdapter.GoodsList) {
                item.IsChecked = (item == goods);
            }

            _goodsListAdapter.NotifyDataChanged();

            ShopBuyReport(mate_shop_buy.ActionPreView, goods);

            if (goods.Bean.Category == GoodsCategory.CATEGORY_CLOTHES_SUIT) {
                // Only suits change the previewed skin, and an unknown product id gives -1.
                SkinController.Skin = GetSkinIdByProductId(goods.Bean.ProductId);
            }

            KLog.Debug("OnItemClick index:{0},goods:{1}", index, goods);
        });

        m_BackImage.GetComponent<Button>().onClick.AddListener(OnClickBack);
        m_GoldCoinPanel.GetComponent<Button>().onClick.AddListener(GetChargeList);

        SaveBtnUi.GetComponent<Button>().onClick.AddListener(ClickSaveButton);
        SavePromptUi.gameObject.SetActive(false);

        m_TabLayout.SetOnTabClickListener(OnTabClick);

        // In guide mode the bottom area and the save button stay hidden until the chat is clicked.
        // The prefs flag is cleared so the guide is not shown again. Returning here skips the
        // first-tab check, which ClickChatMessageView starts instead.
        if (_isGuide) {
            foregroundCanvas.transform.Find("BottomAreaPanel")?.gameObject.SetActive(false);
            SaveBtnUi.gameObject.SetActive(false);
            ChatMessageView.Show(foregroundCanvas.transform, "这里你能为我挑选各种装扮, 我也期待变成你喜欢的样子~", ClickChatMessageView, ClickChatMessageView);
            PrefsUtils.SetNeedShowClothesGuide(false);
            return;
        }

        StartCoroutine(CheckTabForFirst());
    }

    /// <summary>
    /// Maps the five known suit product ids to skin constants; any other id gives -1.
    /// </summary>
    private int GetSkinIdByProductId(string id)
    {
        switch (id) {
            case "suit_white_T_shirt": return ModelSkinConstants.Normal;
            case "suit_doggy": return ModelSkinConstants.Yellow;
            case "suit_college": return ModelSkinConstants.CollegeStyle;
            case "suit_baron": return ModelSkinConstants.Noble;
            case "suit_casual": return ModelSkinConstants.Jack;
        }

        return -1;
    }


    void OnDestroy() {
        EventManager.Instance.UnregisterEvent(EventID.CoinRefresh, OnCoinRefresh);
    }

    private void OnCoinRefresh(EventParams eventParams) {
        KLog.Debug("WardrobeRootPanelScript#OnCoinRefresh:" + PrefsUtils.GetCurrentCoins() + ",active:" + _mGoldCoinText);
        if (_mGoldCoinText != null) {
            _mGoldCoinText.text = "" + PrefsUtils.GetCurrentCoins();
        }
    }

    /// <summary>
    /// Both clicks on the guide chat restore the hidden controls, check the first tab and dismiss
    /// the message.
    /// </summary>
    private void ClickChatMessageView()
    {
        foregroundCanvas.transform.Find("BottomAreaPanel")?.gameObject.SetActive(true);
        SaveBtnUi.gameObject.SetActive(true);
        StartCoroutine(CheckTabForFirst());
        ChatMessageView.Dismiss();
    }

    private void GetChargeList()
    {
        // Opens the charge dialog on the foreground canvas; RechargeCallBack refreshes user info
        // after a successful recharge.
        ChargeDialog.Show(foregroundCanvas.transform, 2, RechargeCallBack);

        mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_click_recharge,"",-1);
    }

    private void OnClickBack()
    {
        // In guide mode it returns to the main scene and tells the story the clothes guide ended
        // with no change; otherwise it loads the tool box scene. The wardrobe UI is closed in both
        // cases.
        if (_isGuide) {
            TransitionManager.GetInstance().LoadMainScene(_camera, () =>
            {
                StoryEventManager.GetInstance().SendMessage("ClothesGuide", StoryEventConstants.EventState.ClothesGuide.NoChange);
            });
        } else {
            Scenes.Base.MSceneManager.LoadScene("ToolBoxScene");
        }
        UiManager.Instance.CloseUi("UiWardrobe");
        
        mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_back,"",-1);
    }

    /// <summary>
    /// Waits until the end of the frame, then checks tab 0 so the panel opens on the suit tab.
    /// </summary>
    private IEnumerator CheckTabForFirst()
    {
        yield return new WaitForEndOfFrame();
        m_TabLayout.SetChecked(0);
    }

    void OnTabClick(int index, string tabName, bool rechecked)
    {
        KLog.Debug("index:{0},tabName:{1}, rechecked:{2}", index, tabName, rechecked);
        // Clicking the tab that is already selected, or any tab before the adapter is set in
        // OnInitUi, does nothing.
        if (rechecked || _goodsListAdapter == null) {
            return;
        }

        switch (index) {
            case 0:
                // Reuses the cached suit list when it has entries; an empty cache is reloaded from
                // the model and stored.
                _goodsListAdapter.GoodsList = _suitList.Count > 0 ? _suitList : (_suitList = _model.GetClothesSuitList());
                _goodsListAdapter.NotifyDataChanged();
                
                mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_click_tab_clothes,"",-1);
                break;
            case 1:
                _goodsListAdapter.GoodsList = _model.GetHairStyleList();
                _goodsListAdapter.NotifyDataChanged();
                
                mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_click_tab_hair_style,"",-1);
                break;
            case 2:
                _goodsListAdapter.GoodsList = _model.GetBgList();
                _goodsListAdapter.NotifyDataChanged();
                
                mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_click_tab_bg,"",-1);
                break;
        }
    }

    /// <summary>
    /// In guide mode NotifyGuide has already started loading the main scene, so only the skin is
    /// saved here; otherwise the saved prompt is shown and either of its clicks hides it.
    /// </summary>
    private void ShowPromptViewAfterSaving()
    {
        if (_isGuide) {
            SkinController.SaveSkin();
            return;
        }

        SavePromptUi.gameObject.SetActive(true);

        SavePromptUi.SetText("嗯，保存成功啦。\n穿上你给我选的衣服，心里暖暖的。");
        SavePromptUi.SetClickListener(() =>
        {
            SavePromptUi.gameObject.SetActive(false);
        }, () =>
        {
            SavePromptUi.gameObject.SetActive(false);
        });
    }

    void ClickSaveButton() {
        // Cleared first, so when nothing is checked the dialog callbacks cannot use an earlier
        // item.
        _goodsOfWannaSave = null;
        if (_goodsListAdapter == null || !WrappedGoods.IsValid(_goodsOfWannaSave = _goodsListAdapter.GetCheckedItem())) {
            KLog.Debug("WardrobeRootPanelScript#ClickSaveButton: no checked goods.");
            return;
        }

        // Owned items and items priced 0 or less are saved directly; everything else needs a
        // purchase.
        if (_goodsOfWannaSave.IsOwned || _goodsOfWannaSave.Bean.Price <= 0) {
            KLog.Debug("ClickSaveButton 保存成功");
            _model.SaveOwnedGoods(_goodsOfWannaSave.Bean.Category, _goodsOfWannaSave.Bean.ProductId);
            _model.SavePreferenceOfGoods(_goodsOfWannaSave.Bean.Category, _goodsOfWannaSave.Bean.ProductId);

            NotifyGuide();

            SkinController.SaveSkin();

            UserInfo.RequestInfo();
            // Marked owned here, so the redraw shows it as owned without reloading the list.
            _goodsOfWannaSave.IsOwned = true;
            _goodsListAdapter.NotifyDataChanged();

            ShowPromptViewAfterSaving();
        } else {
            // If BuyDialog returns null, no listeners are set and no window-show event is
            // reported.
            var dialog = BuyDialog.ShowBuyDialog(foregroundCanvas.transform, _goodsOfWannaSave.Bean);
            if (dialog != null) {
                dialog.SetOnDialogClickListener(OnBuyDialogPositiveClick, OnBuyDialogCancel, OnBuyDialogCancel);
                
                mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_show,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);
            }
        }
        
        // The save report is sent on both the direct-save path and the buy path.
        mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_save,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);

        ShopBuyReport(mate_shop_buy.ActionClickSave, _goodsOfWannaSave);
    }
    
    /// <summary>
    /// Starts payment for the pending item and replaces the buy dialog with a loading dialog, which
    /// ShopCallBack closes.
    /// </summary>
    private void OnBuyDialogPositiveClick()
    {
        SingleTon<BusinessSDK>.Instance.ShopHelper().StartShopPay(_goodsOfWannaSave.Bean.ProductId, ShopCallBack);
        ShopBuyReport(mate_shop_buy.ActionClickBuy, _goodsOfWannaSave);
        mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_click_buy,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);

        UiManager.Instance.CloseUi("UiBuyDialog");
        UiManager.Instance.OpenUi("UiBuyLoadingDialog", null, foregroundCanvas.transform);
    }

    /// <summary>
    /// Wired to two of the buy dialog's callbacks, so each one closes the dialog and reports a
    /// cancel.
    /// </summary>
    private void OnBuyDialogCancel()
    {
        UiManager.Instance.CloseUi("UiBuyDialog");
        ShopBuyReport(mate_shop_buy.ActionBuyCancel, _goodsOfWannaSave);
        mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_click_cancel,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);
    }

    /// <summary>
    /// A failed request shows a toast. A successful request with a failed buy is treated as too few
    /// coins and opens a dialog that can lead to recharge. A successful buy repeats the direct-save
    /// steps.
    /// </summary>
    private void ShopCallBack(bool requestSuccess, bool buySuccess)
    {
        UiManager.Instance.CloseUi("UiBuyLoadingDialog");
        if (requestSuccess) {
            if (buySuccess) {
                KLog.Debug("ShopCallBack 购买成功");
                _model.SaveOwnedGoods(_goodsOfWannaSave.Bean.Category, _goodsOfWannaSave.Bean.ProductId);
                _model.SavePreferenceOfGoods(_goodsOfWannaSave.Bean.Category, _goodsOfWannaSave.Bean.ProductId);

                NotifyGuide();

                SkinController.SaveSkin();

                UserInfo.RequestInfo();
                _goodsOfWannaSave.IsOwned = true;
                _goodsListAdapter.NotifyDataChanged();

                ShowPromptViewAfterSaving();

                ShopBuyReport(mate_shop_buy.ActionBuySuccess, _goodsOfWannaSave);
                mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_buy_success,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);
            } else {
                KLog.Debug("ShopCallBack 余额不足");
                // The canvas is found by name under this panel instead of through
                // foregroundCanvas.
                var dialog = CoinNotEnoughDialog.ShowDialog(transform.Find("ForegroundCanvas"));
                if (dialog != null) {
                    dialog.SetOnRechargeCallBack(RechargeCallBack);
                }

                ShopBuyReport(mate_shop_buy.ActionBuyCoinNotEnough, _goodsOfWannaSave);
                mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_buy_failure,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);
            }
        } else {
            Toast.Show(foregroundCanvas.gameObject, "购买失败，请稍后再试");
            ShopBuyReport(mate_shop_buy.ActionBuyFailure, _goodsOfWannaSave);
            mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_buy_failure,_goodsOfWannaSave.Bean.ProductId,_goodsOfWannaSave.Bean.Price);
        }
    }

    /// <summary>
    /// Only acts in guide mode: it reports ChangeSuccessful if the current skin differs from the
    /// saved one and NoChange otherwise, then loads the main scene and sends that state to the
    /// story.
    /// </summary>
    private void NotifyGuide()
    {
        if (!_isGuide) {
            return;
        }
            
        // Both save paths call this before SkinController.SaveSkin, so the saved skin is still the
        // one from before this save.
        var oldSkin = SkinController.GetSavedSkin();
        var newSkin = SkinController.Skin;
        var state = oldSkin == newSkin ? StoryEventConstants.EventState.ClothesGuide.NoChange : StoryEventConstants.EventState.ClothesGuide.ChangeSuccessful;

        TransitionManager.GetInstance().LoadMainScene(_camera, () => {
            StoryEventManager.GetInstance().SendMessage("ClothesGuide", state);
        });
    }

    /// <summary>
    /// A successful recharge refreshes user info; a failure is only logged.
    /// </summary>
    private void RechargeCallBack(bool rechargeSuccess)
    {
        if (rechargeSuccess) {
            KLog.Debug("RechargeCallBack 充值成功");
            UserInfo.RequestInfo();
        } else {
            KLog.Debug("RechargeCallBack 充值失败");
        }
    }

    /// <summary>
    /// Null goods send no report.
    /// </summary>
    void ShopBuyReport(int action, WrappedGoods goods) {
        if (goods == null) {
            return;
        }
        new mate_shop_buy().SetAction(action).SetGoodsData(goods).report();
    }

    #endregion
}
}
