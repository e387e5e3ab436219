/*
 * Component on the toast prefab that sets the message text and picks the success or failure icon.
 * It also keeps the width estimate that Toast uses as the slide-in start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace Common.Application.Widget
{
    public class ToastScript : MonoBehaviour
    {

        //组装Toast的参数，列为宽度


        public Text _contentText;
        public Image _statusImage;
        public Image _toastBg;

        /// <summary>
        /// Starts at 0 on each new instance and SetContent adds to it, so it is only right after
        /// one SetContent call per toast.
        /// </summary>
        private float _toastWidth;

        public void SetContent(string content)
        {
            HorizontalLayoutGroup horizontalLayoutGroup = _toastBg.GetComponent<HorizontalLayoutGroup>();
            //_contentText的宽度为未知数
            _toastWidth +=  horizontalLayoutGroup.spacing + horizontalLayoutGroup.padding.left + Utils.TextUtils.GetTextWidth(content, "Arial.ttf",40,FontStyle.Normal) +
                           _statusImage.GetComponent<RectTransform>().sizeDelta.x;

            _contentText.text = content;

        }

        //成功则为 true，失败则为false
        public void SetSuccess(bool isSuccess)
        {

            string spriteAssets = isSuccess ? "toast_success" : "toast_failed";

            // Resources.Load returns null when the sprite is absent, which clears the icon.
            _statusImage.sprite = Resources.Load<Sprite>("Drawable/Common/"+ spriteAssets);
        }


        public float getWidth()
        {
            return _toastWidth;
        }
    }
}
