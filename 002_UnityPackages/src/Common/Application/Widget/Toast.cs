/*
 * Shows a slide-in message. Show loads the toast prefab and instantiates it under the given
 * parent. ToastScript fills in the text and icon and measures the width. Show then tweens the
 * toast in from the left and schedules its destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Common.Application.Widget
{
    public class Toast
    {

        //移动动画时间
        private const int MOVE_DURATION = 1;
        //显示动画时间
        private const int SHOW_DURATION = 2;

        //动画总时间
        public const int DURATION = MOVE_DURATION + SHOW_DURATION;

        public static void Show(UnityEngine.GameObject parent, string content, bool isSuccess = false)
        {
            GameObject prefab = Resources.Load("Prefabs/Common/Toast") as GameObject;

            // If the prefab is missing, Show does nothing and reports nothing.
            if (prefab == null)
            {
                return;
            }

            GameObject toastGameObjectClone = UnityEngine.Object.Instantiate(prefab, parent.transform, false);

            ToastScript toastScript = toastGameObjectClone.GetComponent<ToastScript>();
            toastScript.SetContent(content);
            toastScript.SetSuccess(isSuccess);

            // The toast starts shifted left by its own measured width, so a width of 300 puts it
            // at x = -300.
            Vector2 anchoredPosition = new Vector2(-toastScript.getWidth(), 0);

            toastGameObjectClone.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

            float originX = -toastScript.getWidth();
            // Tweens x from that start to 0 over one second; the getter only supplies the starting
            // value, and y is held at 0.
            DOTween.To(() => originX, x => toastGameObjectClone.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0), 0, 1);

            // Destroyed DURATION (3) seconds after creation, so it stays about 2 seconds after
            // sliding in.
            UnityEngine.Object.Destroy(toastGameObjectClone, DURATION);
        }
    }
}
