/*
 * Typewriter effect for a Text component. Setting Content restarts a two-stage coroutine chain: it
 * waits delayTime, clears the text, then appends one character every speed seconds and sets IsDone
 * at the end. FinishPrint stops both coroutines and shows the whole string at once. With isLoop,
 * printing starts again from an empty text without end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common.System.Base.UI.Widget
{
    public class PrinterEffectText : MonoBehaviour
    {
        private string _text;
        private Text _textWidget;
        public bool isLoop;
        private Coroutine _delayAsync;
        private Coroutine _printAsync;

        public string Content
        {
            set
            {
                // Assigning the same string again does not restart the effect.
                if (String.Equals(_text, value)) return;
                _text = value;
                UpdateText();
            }
        }

        public float delayTime = 1f;

        /// <summary>
        /// Seconds between characters; "abc" at 0.05 reads a, ab, abc over about 0.15 seconds.
        /// </summary>
        public float speed = 0.05f;

        public bool IsDone { get; set; }


        void Start()
        {
            _textWidget = transform.GetComponent<Text>();
            UpdateText();
        }

        void UpdateText()
        {
            if (_delayAsync != null)
            {
                StopCoroutine(_delayAsync);
                _delayAsync = null;
            }
            if (_printAsync != null)
            {
                StopCoroutine(_printAsync);
                _printAsync = null;
            }

            // Both coroutines are stopped first, so two runs never write to the text at the same
            // time.
            IsDone = false;
            _delayAsync = StartCoroutine(DelayRunUpdateText());
        }

        public void FinishPrint()
        {
            if (IsDone)
            {
                return;
            }
            if (_delayAsync != null)
            {
                StopCoroutine(_delayAsync);
                _delayAsync = null;
            }
            if (_printAsync != null)
            {
                StopCoroutine(_printAsync);
                _printAsync = null;
            }

            // Shows the full string at once, even if printing has only just begun.
            _textWidget.text = _text;
            IsDone = true;
        }


        IEnumerator DelayRunUpdateText()
        {
            yield return new WaitForSeconds(delayTime);
            _textWidget.text = "";
            if (_printAsync != null)
            {
                StopCoroutine(_printAsync);
                _printAsync = null;
            }

            _printAsync = StartCoroutine(DelayPrintText());
        }

        IEnumerator DelayPrintText()
        {
            if (_text == null)
            {
                yield break;
            }

            var arr = _text.ToCharArray();
            
            // With isLoop and a non-empty string the condition stays true, so IsDone is never set
            // here; an empty string ends the loop at once and sets IsDone.
            for (int i = 0; i < _text.Length || isLoop && _text.Length > 0; i++)
            {
                if (i >= _text.Length)
                {
                    // Past the last character, printing restarts from an empty text, so "abc" goes
                    // on to a, ab, abc again.
                    i = 0;
                    _textWidget.text = "";
                }
                _textWidget.text += arr[i].ToString();
                yield return new WaitForSeconds(speed);
            }

            IsDone = true;
        }
    }
}
