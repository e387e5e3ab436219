/*
 * Shows one chat message bubble, kept as a single shared object. Show creates it under the given
 * parent on the first call. Each call to Show replaces the text and both click handlers, and a
 * missing handler defaults to Dismiss. Start finds the typing-effect text, wires the background
 * "Image" button to the outside handler, and wires the message box button to either finish the
 * typing or call the message handler. Dismiss destroys the bubble and clears the shared reference,
 * so the next Show builds a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.System.Base.UI.Widget
{
    /// <summary>
    /// 聊天消息展示视图
    /// </summary>
    public class ChatMessageView : MonoBehaviour
    {
        private static readonly string PrefabPath = "Prefabs/MainScene/MessageBoxContainer";
        /// <summary>
        /// The bubble that is currently shown; it is null after Dismiss.
        /// </summary>
        private static GameObject _current;

        private PrinterEffectText _printerEffectText;
        private string _messageContent;

        public delegate void OnClickChatMessageOutside();

        public delegate void OnClickMessageView();

        private OnClickChatMessageOutside _clickChatMessageOutside;
        private OnClickMessageView _clickMessageView;

        /// <summary>
        /// 展示聊天消息文本框
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="text">展示的文本</param>
        /// <param name="clickChatMessageAction">点击聊天框外的回调</param>
        /// <param name="clickMessageView">点击聊天信息框的回调</param>
        public static void Show(Transform parent, string text, OnClickChatMessageOutside clickChatMessageAction = null,
            OnClickMessageView clickMessageView = null)
        {
            if (parent == null)
            {
                return;
            }

            if (_current == null)
            {
                _current = Instantiate(Resources.Load<GameObject>(PrefabPath), parent, false);
                _current.AddComponent<ChatMessageView>();
            }

            ChatMessageView chatMessageView = _current.GetComponent<ChatMessageView>();
            chatMessageView._messageContent = text;
            chatMessageView._clickChatMessageOutside = clickChatMessageAction;
            chatMessageView._clickMessageView = clickMessageView;
            // With no handler given, tapping outside the bubble closes it.
            if (clickChatMessageAction == null)
            {
                chatMessageView._clickChatMessageOutside += Dismiss;
            }

            if (clickMessageView == null)
            {
                chatMessageView._clickMessageView += Dismiss;
            }

            // Until Start has run, _printerEffectText is null and Start applies _messageContent
            // itself. After Start, the new text goes straight to the typing component.
            if (chatMessageView._printerEffectText != null)
            {
                chatMessageView._printerEffectText.Content = text;
            }
        }

        public static void Dismiss()
        {
            if (_current == null)
            {
                return;
            }

            Destroy(_current);
            _current = null;
        }

        private void Start()
        {
            Transform msgBox = transform.Find("MessageBox/MessageText");
            _printerEffectText = msgBox.GetComponent<PrinterEffectText>();
            _printerEffectText.Content = _messageContent;
            transform.Find("Image").GetComponent<Button>().onClick.AddListener(() =>
            {
                _clickChatMessageOutside?.Invoke();
            });
            transform.Find("MessageBox").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The first tap while text is still typing shows all of it; only a tap after
                // typing has finished reaches the message handler.
                if (_printerEffectText.IsDone == false)
                {
                    _printerEffectText.FinishPrint();
                }
                else
                {
                    _clickMessageView?.Invoke();
                }
            });
        }

        /// <summary>
        /// This only stores the text, so it shows only if called before Start.
        /// </summary>
        public void SetText(string content)
        {
            _messageContent = content;
        }

        /// <summary>
        /// Unlike Show, a null outside listener here is not replaced by Dismiss, so outside taps
        /// then do nothing.
        /// </summary>
        public void SetClickListener(OnClickMessageView clickMessageViewListener,
            OnClickChatMessageOutside clickOutsideListener = null)
        {
            _clickMessageView = clickMessageViewListener;
            _clickChatMessageOutside = clickOutsideListener;
        }
    }
}
