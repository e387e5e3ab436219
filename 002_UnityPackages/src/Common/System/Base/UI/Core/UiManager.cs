/*
 * Keeps every opened form in one of two dictionaries keyed by UI name: shown forms sit under the
 * root canvas and cached ones under a separate cache canvas, so reopening a cached form reuses its
 * GameObject instead of loading it again. OpenUi looks for a form among the shown ones, then the
 * cached ones, then loads it fresh; it applies the form's show mode, calls its lifecycle hook and
 * moves it to the shown set. CloseUi either caches or destroys the form and, for HideOther forms,
 * restores the others. The singleton is found or created by tag and survives scene loads, as do
 * both canvases.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.System.Base.UI.Core
{
    public class UiManager : MonoBehaviour
    {

        /// <summary>
        /// 实例对象
        /// </summary>
        private static UiManager _instance;
        /// <summary>
        /// Transform of the manager's own GameObject, set whenever the singleton is resolved.
        /// </summary>
        private static Transform _objTransform;

        private const string ObjTag = "UiManager";

        /// <summary>
        /// 已显示UI界面容器
        /// </summary>
        private readonly Dictionary<string, BaseUi> _showUIs = new Dictionary<string, BaseUi>();

        /// <summary>
        /// 已缓存的UI界面容器
        /// </summary>
        private readonly Dictionary<string, BaseUi> _cacheUIs = new Dictionary<string, BaseUi>();

        /// <summary>
        /// Root Canvas节点
        /// </summary>
        private Transform _rootCanvas;
        private Transform _cacheCanvas;

        public static UiManager Instance
        {
            get
            {
                // Lookup is by tag; creating the object and adding the component runs Awake at
                // once, so the canvases exist before the instance is returned.
                if (GameObject.FindGameObjectWithTag(ObjTag) == null)
                {
                    GameObject manager = new GameObject(ObjTag) { tag = ObjTag };
                    _instance = manager.AddComponent<UiManager>();
                    _objTransform = _instance.gameObject.transform;

                    DontDestroyOnLoad(manager);
                }
                else
                {
                    // A tagged object may already exist in the scene while the static field is
                    // still empty; its component is reused, or added if missing.
                    if (_instance == null)
                    {
                        GameObject manager = GameObject.FindGameObjectWithTag(ObjTag);
                        _instance = manager.GetComponent<UiManager>();
                        if (_instance == null)
                        {
                            _instance = manager.AddComponent<UiManager>();
                        }
                        _objTransform = manager.transform;
                    }
                }

                return _instance;
            }
        }

        public Transform GetTransform()
        {
            return _objTransform;
        }

        /// <summary>
        /// 添加并加载Ui场景
        /// 注意 Mono的初始化是在 Update方法之前
        /// </summary>
        void Awake()
        {
            UIDefines.LoadData();
            // Canvas paths come from the config loaded just above, so LoadData must run before
            // these lookups.
            _rootCanvas = ResourcesMgr.GetInstance().LoadAsset(UIDefines.GetUiByName(UIDefines.NormalCanvas), false).transform;
            _cacheCanvas = ResourcesMgr.GetInstance().LoadAsset(UIDefines.GetUiByName(UIDefines.CacheCanvas), false).transform;
            DontDestroyOnLoad(_rootCanvas.gameObject);
            DontDestroyOnLoad(_cacheCanvas.gameObject);
        }

    /// <summary>
    /// 打开UI窗体
    /// </summary>
    /// <param name="uiName">UI窗体名称</param>
    /// <param name="parameters"></param>
    /// <param name="parent"></param>
    public BaseUi OpenUi(string uiName, Dictionary<string, object> parameters = null, Transform parent = null
        )
        {
            BaseUi baseUi = null;
            // True only for a freshly instantiated form, which makes it get OnInitUi below instead
            // of OnReDesplayUi.
            bool hasIniting = false;

            if (_showUIs.ContainsKey(uiName))
            {
                baseUi = _showUIs[uiName];
            }
            else if (_cacheUIs.ContainsKey(uiName))
            {
                baseUi = _cacheUIs[uiName];
            }
            else
            {
                var remoteFormPath = UIDefines.GetUiByName(uiName);
                // The new instance is created under parent when one is given, otherwise under the
                // root canvas; a missing prefab or BaseUi component leaves baseUi null, and the
                // method then returns null.
                var formGo = ResourcesMgr.GetInstance().LoadAsset(remoteFormPath, true, parent != null ? parent : _rootCanvas);
                if (formGo != null)
                {
                    baseUi = formGo.GetComponent<BaseUi>();
                    hasIniting = true;
                }
            }

            if (baseUi != null)
            {
                // Reparenting brings a shown or cached form back under the target canvas.
                baseUi.transform.SetParent(parent != null ? parent : _rootCanvas);
                // Arguments are replaced on every open, even with null, which GetParam treats as
                // empty.
                baseUi.Arguments = parameters;
                //View的显示方式及隐藏其他界面
                if (baseUi.showMode == UIFormShowMode.HideOther)
                {
                    //加载UI，将界面挂到Other节点上
                    HideOtherUi(baseUi);
                }

                if (hasIniting)
                {
                    baseUi.OnInitUi();
                }
                else
                {
                    baseUi.OnReDesplayUi();
                }

                // A form with its own canvas is detached to the scene root; any other form is
                // moved to its parent's origin.
                if (!baseUi.isNewCanvas)
                {
                    baseUi.transform.localPosition = Vector3.zero;
                }
                else
                {
                    baseUi.transform.SetParent(null);
                }

                //设置UI在最上层显示
                var recttransform = baseUi.GetComponent<RectTransform>();
                if (recttransform != null)
                {
                    recttransform.SetAsLastSibling();
                }
                // Registers the form as shown and drops any cache entry, so a reopened cached form
                // leaves the cache.
                TakeToShowUIs(uiName, baseUi);
                return baseUi;
            }
            return null;
        }


        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isDestroyImmediately">是否马上釋放资源</param>
        public void CloseUi(string name, bool isDestroyImmediately = false)
        {
            // Only shown forms can be closed; a cached or unknown name is logged and ignored.
            var ui = _showUIs.ContainsKey(name) ? _showUIs[name] : null;
            if (ui == null)
            {
                KLog.Debug("CloseUi: no found " + name);
                return;
            }

            //卸载UI
            if (!isDestroyImmediately)
            {
                // Caching parks the GameObject under the cache canvas and keeps it for the next
                // OpenUi.
                ui.transform.SetParent(_cacheCanvas);
                ui.OnHideUi();
                TakeToCacheUIs(name, ui);
            }
            else
            {
                _showUIs.Remove(name);
                // Removed from the dictionary before OnDestroyUi, whose base version destroys the
                // GameObject.
                ui.OnDestroyUi();
            }

            //如果该Ui为隐藏其他Ui的Ui则关闭后显示其他Ui
            if (ui.showMode == UIFormShowMode.HideOther)
            {
                // Runs after the closed form has left _showUIs, so only the remaining shown forms
                // are moved back and redisplayed.
                ShowOtherUi();
            }
        }

        /// <summary>
        /// Moves every other shown form to the cache canvas and freezes it, but keeps it in
        /// _showUIs so that ShowOtherUi can restore it later.
        /// </summary>
        private void HideOtherUi(BaseUi ui)
        {
            foreach (var formItem in _showUIs)
            {
                if (formItem.Value == ui)
                {
                    continue;
                }
                formItem.Value.transform.SetParent(_cacheCanvas);
                formItem.Value.OnFreezeUi();
            }
        }

        private void ShowOtherUi()
        {
            foreach (var formItem in _showUIs)
            {
                // Every shown form is reparented and redisplayed, including forms that were never
                // hidden.
                formItem.Value.transform.SetParent(_rootCanvas);
                formItem.Value.OnReDesplayUi();
            }
        }

        /// <summary>
        /// 将ui置为可见ui
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="ui">Ui</param>
        private void TakeToShowUIs(string name, BaseUi ui)
        {
            if (!_showUIs.ContainsKey(name))
            {
                _showUIs.Add(name, ui);
            }

            if (_cacheUIs.ContainsKey(name))
            {
                _cacheUIs.Remove(name);
            }
        }

        /// <summary>
        /// 将ui置为缓存ui
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="ui">Ui</param>
        private void TakeToCacheUIs(string name, BaseUi ui)
        {
            if (!_cacheUIs.ContainsKey(name))
            {
                _cacheUIs.Add(name, ui);
            }

            if (_showUIs.ContainsKey(name))
            {
                _showUIs.Remove(name);
            }
        }

        /// <summary>
        /// 清理所有界面
        /// </summary>
        public void ClearAllUi()
        {
            foreach (var c in _showUIs)
            {
                // Forms are destroyed directly, without OnHideUi or OnDestroyUi, and Unity removes
                // them at the end of the frame.
                Destroy(c.Value.gameObject);
            }

            _showUIs.Clear();

            foreach (var c in _cacheUIs)
            {
                Destroy(c.Value.gameObject);
            }

            _cacheUIs.Clear();
        }
    }
}
