/*
 * Shows a list of chat reply options, plus a ChatOptionWindow singleton that keeps at most one
 * list open. ChatOptionChooseListView.Show instantiates a container prefab and attaches the view
 * to its "ChatOptionChooseListView" child. Assigning Data resizes the children to match the
 * strings, records each item's rest position, hides each item and clears its alpha, binds text and
 * click handlers, then plays a staggered DOTween fade-in. A click records the index. Dismiss plays
 * a fade-out that highlights that item and then destroys the container, and OnDestroy fires the
 * dismiss callback.
 */
using System.Collections.Generic;
using SELMEREL;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Common.System.Base.UI.Widget
{
    /// <summary>
    /// 选择对话的下拉列表
    /// </summary>
    public class ChatOptionChooseListView : MonoBehaviour
    {
        private const string PrefabPath = "Prefabs/MainScene/";
        private const string ChatOptionChooseListViewPrefabName = "ChatOptionChooseListView";
        private const string ChatOptionChooseListViewContainerName = "ChatOptionChooseListViewContainer";
        public const string ChatOptionItemViewName = "ChatOptionItemView";

        public delegate void OnChatOptionItemClick(int index);

        public delegate void OnClickOptionOutSide();

        public delegate void OnDismiss();

        public delegate void OnShow();

        /// <summary>
        /// Lets ChatOptionWindow swap the click handler when it reuses an open list.
        /// </summary>
        public OnChatOptionItemClick itemClick
        {
            get => _itemClick;
            set => _itemClick = value;
        }

        private OnChatOptionItemClick _itemClick;
        private OnDismiss _onDismiss;
        private OnShow _onShow;

        private OnClickOptionOutSide _clickOutSide = () => { };

        /// <summary>
        /// Index of the last clicked item, which Dismiss highlights; if no item was clicked it
        /// stays 0.
        /// </summary>
        private int _clickedIndex;
        private List<string> _data;

        /// <summary>
        /// Rest positions, indexed like the child items. The list only grows, so entries beyond the
        /// current child count stay stored.
        /// </summary>
        private List<Vector2> _itemsOriginAnchorPos;

        public List<string> Data
        {
            get => _data;
            set
            {
                if (value == null)
                {
                    return;
                }

                // The comparison is by reference, so assigning the same list instance again does
                // not rebuild the items.
                if (_data != value)
                {
                    _data = value;
                    UpdateListItems(_data);
                }
            }
        }

        #region --- tween animations ---

        private Sequence _dialogAnimSeq;
        private Sequence _selectedSeq;

        private void InitItemOriginAnchorPos()
        {
            // Unity's Destroy takes effect at the end of the frame, so children removed by
            // RemoveItems in the same frame are still listed here.
            List<RectTransform> childItems = GetChildItems();
            if (childItems == null || childItems.Count == 0)
            {
                return;
            }

            if (_itemsOriginAnchorPos == null)
            {
                _itemsOriginAnchorPos = new List<Vector2>();
            }

            // 只记录新item的原始位置，已有item可能正处于动画偏移中
            for (int i = _itemsOriginAnchorPos.Count; i < childItems.Count; i++)
            {
                _itemsOriginAnchorPos.Add(childItems[i].anchoredPosition);
            }
        }

        /// <summary>
        /// Returns every direct child as a RectTransform, in sibling order; the list view is this
        /// object's own transform.
        /// </summary>
        private List<RectTransform> GetChildItems()
        {
            RectTransform listView = GetListView();
            if (listView == null)
            {
                return null;
            }

            List<RectTransform> childItems = new List<RectTransform>();
            for (int i = 0; i < listView.childCount; i++)
            {
                childItems.Add((RectTransform) listView.GetChild(i));
            }

            return childItems;
        }

        private RectTransform GetListView()
        {
            return (RectTransform) transform;
        }

        /// <summary>
        /// Relies on _itemsOriginAnchorPos having an entry for each child, which
        /// InitItemOriginAnchorPos ensures when it runs just before this.
        /// </summary>
        private void ResetItemOptions()
        {
            List<RectTransform> childItems = GetChildItems();
            for (var i = 0; i < childItems.Count; i++)
            {
                RectTransform tf = childItems[i];
                tf.anchoredPosition = _itemsOriginAnchorPos[i];
                tf.localScale = Vector3.one;
                tf.gameObject.SetActive(false);
                Image img = tf.GetComponent<Image>();
                Text txt = tf.GetComponentInChildren<Text>();
                UXUtils.ClearAlpha(img);
                UXUtils.ClearAlpha(txt);
            }
        }

        /// <summary>
        /// Each item starts 70 units above its rest position and slides back while fading in. Item
        /// i starts at i*0.1s and takes 0.5s, so with 3 items the list settles at 0.2+0.5 = 0.7s.
        /// </summary>
        private void ShowListViewFadeInAnimation()
        {
            // Stops any list animation still running before a new sequence is built.
            _dialogAnimSeq.Kill();
            _dialogAnimSeq = DOTween.Sequence();
            List<RectTransform> childItems = GetChildItems();
            if (childItems == null || childItems.Count == 0)
            {
                return;
            }

            for (int i = 0; i < childItems.Count; i++)
            {
                float time = i * 0.1f;
                float duration = 0.5f;
                RectTransform item = childItems[i];
                Image img = item.GetComponent<Image>();
                Text txt = item.GetComponentInChildren<Text>();
                item.gameObject.SetActive(true); // item set active. 

                Vector2 p = item.anchoredPosition;
                p.y += 70;
                item.anchoredPosition = p;

                // Insert places the image fade at the item's start time, and the two Join calls
                // run the text fade and the slide alongside it.
                _dialogAnimSeq.Insert(time,
                    img.DOFade(1, duration)
                        .SetEase(Ease.Linear));
                _dialogAnimSeq.Join(txt.DOFade(1, duration)
                    .SetEase(Ease.Linear));
                _dialogAnimSeq.Join(item.DOAnchorPos(_itemsOriginAnchorPos[i], duration));
            }
        }

        /// <summary>
        /// fadeOut animation.
        /// </summary>
        /// <param name="clickedTf">点中的对象</param>
        /// <param name="callback">tween 动画播放完成后的回调，这里用来销毁列表</param>
        public void ShowFadeOutAnimation(RectTransform clickedTf, TweenCallback callback)
        {
            // With no children nothing animates, the callback is not called and the list is not
            // destroyed.
            List<RectTransform> childItems = GetChildItems();
            if (childItems == null || childItems.Count == 0)
            {
                return;
            }

            // Requires a sibling named "DialogSelectParticle"; the effect is restarted at the
            // pointer position.
            var particle = transform.parent.Find("DialogSelectParticle").GetComponent<ParticleSystem>();
            particle.transform.position = Input.mousePosition;
            particle.Stop();
            particle.Play();

            _dialogAnimSeq.Kill();
            _dialogAnimSeq = DOTween.Sequence();
            for (var i = 0; i < childItems.Count; i++)
            {
                RectTransform tf = childItems[i];
                if (tf == clickedTf)
                {
                    continue;
                }

                // The items that were not clicked fade out and drop 70 units, starting 0.05s
                // apart.
                float time = i * 0.05f;
                float duration = 0.5f;
                Image img = tf.GetComponent<Image>();
                Text txt = tf.GetComponentInChildren<Text>();
                Vector2 p = tf.anchoredPosition;
                p.y -= 70;
                _dialogAnimSeq.Insert(time,
                    img.DOFade(0, duration)
                        .SetEase(Ease.Linear));
                _dialogAnimSeq.Join(txt.DOFade(0, duration)
                    .SetEase(Ease.Linear));
                _dialogAnimSeq.Join(tf.DOAnchorPos(p, duration));
            }

            Image selectImg = clickedTf.GetComponent<Image>();
            Text selectText = clickedTf.GetComponentInChildren<Text>();
            float selectTime = 0.7f;
            _selectedSeq.Kill();
            _selectedSeq = DOTween.Sequence();
            // The clicked item shrinks to 0.9 in 0.1s, then grows to 1.5 while fading over 0.7s.
            // The callback runs after about 0.8s, and only this sequence triggers it.
            _selectedSeq.Append(
                clickedTf.DOScale(0.9f, 0.1f)
                    .SetEase(Ease.OutQuad));
            _selectedSeq.Append(
                clickedTf.DOScale(1.5f, selectTime));
            _selectedSeq.Join(
                selectImg.DOFade(0, selectTime)
                    .SetEase(Ease.Linear));
            _selectedSeq.Join(
                selectText.DOFade(0, selectTime)
                    .SetEase(Ease.Linear));
            _selectedSeq.AppendCallback(callback);
        }

        #endregion

        /// <summary>
        /// Items are reused. For example, with 5 existing children and 3 strings, the last 2
        /// children are destroyed and the first 3 are rebound. A null or empty list leaves
        /// everything as it was.
        /// </summary>
        private void UpdateListItems(List<string> items)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            int childCount = transform.childCount;
            var itemCount = items.Count;
            // When the counts are equal, AddItems creates nothing.
            if (itemCount >= childCount)
            {
                AddItems(itemCount, childCount);
            }
            else
            {
                RemoveItems(itemCount, childCount);
            }

            InitItemOriginAnchorPos();
            ResetItemOptions();

            BindItems(items);
            ShowListViewFadeInAnimation();
        }

        private void BindItems(List<string> items)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            for (var i = 0; i < items.Count; i++)
            {
                BindItem(items[i], transform.GetChild(i), i);
            }
        }

        private void BindItem(string content, Transform child, int index)
        {
            if (child == null)
            {
                return;
            }

            child.Find("Text").GetComponent<Text>().text = content;
            Button itemBtn = child.GetComponent<Button>();
            // Old handlers are removed first because the same item objects are rebound whenever
            // Data changes.
            itemBtn.onClick.RemoveAllListeners();
            itemBtn.onClick.AddListener(() =>
            {
                // The external handler runs before the index is stored, so any Dismiss it calls
                // synchronously still reads the previous index.
                _itemClick?.Invoke(index);
                _clickedIndex = index;
            } );
        }

        private void AddItems(int itemCount, int childCount)
        {
            for (var i = 0; i < itemCount - childCount; i++)
            {
                Instantiate(Resources.Load<GameObject>("Prefabs/MainScene/ChatOptionItemView"), transform, false);
            }
        }

        private void RemoveItems(int itemCount, int childCount)
        {
            for (var i = 0; i < childCount - itemCount; i++)
            {
                // Children are removed from the end, so the first itemCount items keep their
                // place.
                Destroy(transform.GetChild(childCount - 1 - i).gameObject);
            }
        }

        private void Start()
        {
            // Show already built the items through Data; this rebuilds them with the same data and
            // restarts the fade-in.
            UpdateListItems(_data);
            // Requires at least one child, which is true here because Show rejects empty content.
            Button dummyButton = transform.GetChild(0).GetComponent<Button>();
            dummyButton.onClick.AddListener(() =>
            {
            });
            // onShow fires in Start, which happens after Show has returned.
            _onShow?.Invoke();
        }

        /// <summary>
        /// 展示列表
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="itemClick"></param>
        public static GameObject Show(Transform parent, List<string> content,
            out ChatOptionChooseListView listView,
            OnChatOptionItemClick itemClick,
            OnClickOptionOutSide onClickOptionOutSide = null,
            OnDismiss onDismiss = null, OnShow onShow = null)
        {
            // A null parent or empty content returns null and sets listView to null; otherwise the
            // container root is returned, and that root is what Dismiss expects.
            if (parent == null || content == null || content.Count == 0)
            {
                listView = null;
                return null;
            }

            GameObject dialogRoot = Instantiate(Resources.Load<GameObject>("Prefabs/MainScene/ChatOptionChooseListViewContainer"), parent, false);
            GameObject target = dialogRoot.transform.Find(ChatOptionChooseListViewPrefabName).gameObject;
            KLog.Debug($"--- find = {target}");
            ChatOptionChooseListView chatOptionChooseListView =
                target.AddComponent<ChatOptionChooseListView>();
            chatOptionChooseListView._itemClick = itemClick;
            // Setting Data builds and animates the items at once, before the other callbacks are
            // assigned.
            chatOptionChooseListView.Data = content;
            chatOptionChooseListView._onDismiss = onDismiss;
            chatOptionChooseListView._clickOutSide = onClickOptionOutSide;
            chatOptionChooseListView._onShow = onShow;
            listView = chatOptionChooseListView;
            return dialogRoot;
        }

        public static void Dismiss(GameObject listView)
        {
            if (listView == null)
            {
                return;
            }

            // Dismiss finds the view by position, as the third child of the container root, not by
            // name.
            ChatOptionChooseListView chatOptionChooseListView = listView.transform.GetChild(2).GetComponent<ChatOptionChooseListView>();
            // The clicked item is highlighted and the whole container is destroyed when the
            // animation ends. That destruction triggers OnDestroy and with it the dismiss
            // callback.
            chatOptionChooseListView.ShowFadeOutAnimation(chatOptionChooseListView.GetChildItems()[chatOptionChooseListView._clickedIndex], () =>
            {
                Destroy(listView);
                KLog.Error("--- dismiss chat option list view ---");
            });
        }

        private void OnDestroy()
        {
            _onDismiss?.Invoke();
        }
    }

    /// <summary>
    /// 对话选项弹窗
    /// </summary>
    public class ChatOptionWindow
    {
        /// <summary>
        /// The nested class creates the single window when Get first reads Holder.Instance.
        /// </summary>
        private static class Holder
        {
            internal static readonly ChatOptionWindow Instance = new ChatOptionWindow();
        }

        public static ChatOptionWindow Get()
        {
            return Holder.Instance;
        }

        private ChatOptionWindow()
        {
        }

        private GameObject _chatListViewObj;

        private ChatOptionChooseListView _chatOptionListView;

        public void Show(Transform parent, List<string> content, GameObject bindObj = null,
            ChatOptionChooseListView.OnChatOptionItemClick itemClick = null,
            ChatOptionChooseListView.OnClickOptionOutSide onClickOptionOutSide = null,
            ChatOptionChooseListView.OnDismiss onDismiss = null,
            ChatOptionChooseListView.OnShow onShow = null)
        {
            // A destroyed list compares equal to null here, so a new one is created. An existing
            // list only gets new data and a new click handler; the show and dismiss callbacks from
            // its creation stay.
            if (_chatListViewObj == null)
            {
                _chatListViewObj = ChatOptionChooseListView.Show(parent, content, out _chatOptionListView,
                    index => { OnItemClick(itemClick, bindObj, index); }, onClickOptionOutSide, () =>
                    {
                        OnDismiss(onDismiss, bindObj);
                        }, () => { OnShow(onShow, bindObj); });
            }
            else
            {
                _chatOptionListView.Data = content;
                _chatOptionListView.itemClick = index => { OnItemClick(itemClick, bindObj, index); };
            }
        }

        private void OnItemClick(ChatOptionChooseListView.OnChatOptionItemClick itemClick, GameObject bindObj,
            int index)
        {
            if (bindObj != null)
            {
                // Requires a ChatButtonController on bindObj; its RotateOrRollBack runs before the
                // caller's handler.
                bindObj.GetComponent<Main.ChatButtonController>().RotateOrRollBack();
            }
            if (itemClick != null)
            {
                itemClick(index);
            }
        }

        private void OnDismiss(ChatOptionChooseListView.OnDismiss onDismiss, GameObject bindObj)
        {
            if (onDismiss != null)
            {
                onDismiss();
            }
        }

        private void OnShow(ChatOptionChooseListView.OnShow onShow, GameObject bindObj)
        {
            if (bindObj != null)
            {
                // Requires a ChatButtonController on bindObj; Rotate runs when the list's Start
                // fires onShow.
                bindObj.GetComponent<Main.ChatButtonController>().Rotate();
            }
            if (onShow != null)
            {
                onShow();
            }
        }

        public void Dismiss()
        {
            if (_chatListViewObj == null)
            {
                return;
            }
            
            ChatOptionChooseListView.Dismiss(_chatListViewObj);
            // The fields are cleared while the fade-out still plays, so a Show during that time
            // creates a second list.
            _chatListViewObj = null;
            _chatOptionListView = null;
        }
    }
}
