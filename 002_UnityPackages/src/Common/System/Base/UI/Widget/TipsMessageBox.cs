/*
 * Shows one shared tip box at a time. On first use, Show instantiates the prefab from Resources
 * and attaches this component; every call then sets the title and callbacks on that single static
 * instance. Clicks on the outside image or on the box call their handlers, which default to
 * Dismiss. Destroying the box fires the onDismiss callback from OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.System.Base.UI.Widget
{
    public class TipsMessageBox : MonoBehaviour
    {
        private const string TipsMessageBoxPrefabName = "TipsMessageBoxContainer";

        private OnClick _click;
        private OnClickOutSide _clickOutSide;
        private OnDismiss _onDismiss;

        private static GameObject _instance;

        public delegate void OnClick();

        public delegate void OnClickOutSide();

        public delegate void OnDismiss();

        private string _title;
        private Text _text;


        private void SetTitle(string title)
        {
            _title = title;
            // Until Start has found the Text, the title is only stored, and Start applies it
            // later.
            if (_text == null)
            {
                return;
            }

            _text.text = _title;
        }

        void Start()
        {
            _text = transform.GetComponentInChildren<Text>();
            _text.text = _title;

            // Both children must exist under these names with a Button, otherwise Find returns
            // null and the call on it throws.
            transform.Find("OutSideImage").GetComponent<Button>().onClick.AddListener(() =>
            {
                _clickOutSide?.Invoke();
            });

            transform.Find("TipsMessageBox").GetComponent<Button>().onClick.AddListener(() =>
            {
                _click?.Invoke();
            });
        }

        void OnDestroy()
        {
            KLog.Debug("-- onDestroy ---");
            _onDismiss?.Invoke();
        }

        public static void Dismiss()
        {
            if (_instance == null)
            {
                return;
            }

            // Destroy takes effect at the end of the frame; after that Unity treats _instance as
            // null, so the next Show loads a new box.
            Destroy(_instance);
        }

        public static void Show(Transform parent, string title, OnClick click = null, OnClickOutSide onClickOutSide = null, OnDismiss onDismiss = null)
        {
            if (click == null)
            {
                click = Dismiss;
            }

            if (onClickOutSide == null)
            {
                onClickOutSide = Dismiss;
            }

            if (_instance == null)
            {
                _instance = Resources.Load<GameObject>("Prefabs/MainScene/" + TipsMessageBoxPrefabName);
                // Once an instance exists, later calls reuse it and ignore parent.
                _instance = Instantiate(_instance, parent, false);
                _instance.AddComponent<TipsMessageBox>();
            }

            var behaviour = _instance.GetComponent<TipsMessageBox>();
            behaviour._click = click ;
            behaviour._clickOutSide = onClickOutSide;
            behaviour.SetTitle(title);
            behaviour._onDismiss = onDismiss;
        }
    }
}
