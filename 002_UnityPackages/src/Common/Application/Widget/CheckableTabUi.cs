/*
 * Shows a tab in one of two states. On Start it caches the child "Text" and "Image" components and
 * its own background Image. Each SetChecked call then swaps the text color, background color and
 * icon sprite between the normal and checked sets configured in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Application.Widget
{
    public class CheckableTabUi : MonoBehaviour
    {
        [SerializeField] private Colors m_TextColors = new Colors();
        [SerializeField] private Colors m_BgColors = new Colors();
        [SerializeField] private bool m_Checked = false;
        [SerializeField] private Sprite m_NormalSprite;
        [SerializeField] private Sprite m_CheckedSprite;

        private Color _mBgOrgColor;
        private Color _mImageOrgColor;
        private Text _mTabTextUi;
        private Image _mTabImageUi;
        private Image _mBgUi;

        /// <summary>
        /// SetText and SetChecked use the components cached here, so they need Start to have run
        /// first.
        /// </summary>
        private void Start()
        {
            _mTabTextUi = transform.Find("Text").GetComponent<Text>();
            _mTabImageUi = transform.Find("Image").GetComponent<Image>();
            _mImageOrgColor = _mTabImageUi.color;
            _mBgUi = transform.GetComponent<Image>();
            _mBgOrgColor = _mBgUi.color;
            SetChecked(m_Checked);
        }

        public void SetText(string text)
        {
            _mTabTextUi.text = text;
        }

        public void SetChecked(bool isChecked)
        {
            m_Checked = isChecked;
            SetCheckedForUi(m_Checked);
        }

        private void SetCheckedForUi(bool isChecked)
        {
            _mTabTextUi.color = isChecked ? m_TextColors.CheckedColor : m_TextColors.NormalColor;
            if (isChecked)
            {
                _mBgUi.color = m_BgColors.CheckedColor;
                _mTabImageUi.sprite = m_CheckedSprite;
                // Resizes the icon rect to the newly assigned sprite, so each sprite shows at its
                // own pixel size.
                _mTabImageUi.SetNativeSize();
            }
            else
            {
                _mBgUi.color = m_BgColors.NormalColor;
                _mTabImageUi.sprite = m_NormalSprite;
                _mTabImageUi.SetNativeSize();
            }

            // An icon with no sprite is made fully transparent instead of drawing a solid
            // rectangle; otherwise the color read in Start is restored.
            _mTabImageUi.color = _mTabImageUi.sprite == null ? Color.clear : _mImageOrgColor;
        }
    }
}
