/*
 * Recolours the label to match the toggle: white when the toggle is on, a muted blue-grey when it
 * is off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Main
{
    public class OccupationTag : MonoBehaviour
    {
        public Toggle _tag;
        public Text _text;

        public void OnStatusChanged()
        {
            Color color;
            if (_tag.isOn)
            {
                // Each 255/255 is 1, so this is full white.
                color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            }
            else
            {
                color = new Color(0.55f, 0.65f, 0.78f);
            }
            _text.color = color;
        }
    }
}
