// Stand-in for DOTween's shortcut tweens (DG.Tweening): fades, offsets, anchored positions, sizes and scales.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tweener DOOffset(this Material target, Vector2 endValue, string property, float duration)
        {
            int id = Shader.PropertyToID(property);
            return DOTween.To(() => target.GetTextureOffset(id), v => target.SetTextureOffset(id, v), endValue, duration);
        }

        /// <summary>
        /// DOTween's DOAnchorPos and DOSizeDelta also take an optional snapping flag that rounds
        /// values to integers; this stub has no such parameter, so calls that pass it will not
        /// compile.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
    }
}
