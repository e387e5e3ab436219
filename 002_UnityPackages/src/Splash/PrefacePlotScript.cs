/*
 * First-run intro that types narration lines one character every 0.08 seconds over a background
 * image, starting with rain music. A tap while a line is typing finishes it at once. A tap after
 * that runs the effect for the next step and types the next line. _step counts finished lines;
 * once all of them are shown, a tap marks the intro finished and loads the main scene.
 */
using Common.Application;
using Common.System.Base.UI.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Splash
{
    /// <summary>
    /// 第一次打开引导动画
    /// </summary>
    public class PrefacePlotScript : BaseUi
    {
        private readonly string[] aside =
        {
            "下雨了...哎~好累哦~终于可以回家了~",
            "咦？这是什么？",
            "今天我好像没有快递啊，可是...的确放在我门口",
            "什么东西啊，这么大个儿？",
            "什么！什么东西啊！"
        };

        private const string SRC_PREFIX = "Drawable/Splash/";
        private const string STEP_2_NAME = "step2";
        private const string STEP_3_NAME = "step3";
        public Camera _camera;
        public Text _contentText;
        public RawImage _bgImage;

        private bool _isPrinting;
        private int _charIndex;
        private bool _isForceStop;
        private int _step;

        public override void OnInitUi()
        {
            var btn = _bgImage.GetComponent<Button>();
            btn.onClick.AddListener(OnClick);
            StartPrint(aside[_step]);
            Main.MAudioManager.GetInstance().PlayBgm(Main.GlobalAudioController.GetAudioClip("Audio/SoundEffect/raining"), 0.2f);
        }

        private void OnClick()
        {
            // After all five lines (_step 5), any tap ends the intro instead of indexing past the
            // array.
            if (_step >= aside.Length)
            {
                OnStep5();
                return;
            }
            if (_isPrinting)
            {
                // A tap mid-line only asks the coroutine to stop; the coroutine then shows the
                // full line and advances _step, and the next tap moves on.
                _isForceStop = true;
                return;
            }

            // Effects belong to the line about to be shown: step 1 stops the rain and swaps in the
            // second image, step 3 plays the door sound and shows the third image, and step 4
            // plays the box sound. Steps 0 and 2 have no effect.
            switch (_step)
            {
                case 1:
                    OnStep2();
                    break;
                case 3:
                    OnStep3();
                    break;
                case 4:
                    OnStep4();
                    break;
            }
            StartPrint(aside[_step]);
        }

        private void OnStep2()
        {
            Main.MAudioManager.GetInstance().StopBgm();
            _bgImage.texture = Resources.Load<Texture>(SRC_PREFIX + STEP_2_NAME);
        }

        private void OnStep3()
        {
            Main.MAudioManager.GetInstance().PlaySoundEffect(Main.GlobalAudioController.GetAudioClip("Audio/SoundEffect/open_door"), 0.2f);
            _bgImage.texture = Resources.Load<Texture>(SRC_PREFIX + STEP_3_NAME);
        }

        private void OnStep4()
        {
            Main.MAudioManager.GetInstance().PlaySoundEffect(Main.GlobalAudioController.GetAudioClip("Audio/SoundEffect/box_shasha_effect"), 0.2f);
        }

        private void OnStep5()
        {
            Common.System.Base.Data.PrefsUtils.SetPrefacePlotFinish(true);
            // The UI closes in the callback passed to the transition, not before it.
            TransitionManager.GetInstance().LoadMainScene(_camera, delegate ()
            {
                UiManager.Instance.CloseUi("UiPrefacePlot", true);
            });
        }

        private void StartPrint(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            _isPrinting = true;
            StartCoroutine(PrintCharByChar(content));
        }

        private IEnumerator PrintCharByChar(string content)
        {
            // Each pass waits, then shows one more character; e.g. a 10-character line takes about
            // 0.8 seconds unless a tap sets _isForceStop.
            while (_charIndex < content.Length && !_isForceStop)
            {
                yield return new WaitForSeconds(0.08f);
                _charIndex++;
                _contentText.text = content.Substring(0, _charIndex);
            }
            OnFinish(content);
            yield return 1;
        }

        private void OnFinish(string content)
        {
            // Resets the typing state and advances _step once per line, whether typing ended
            // normally or was cut short.
            _charIndex = 0;
            _isPrinting = false;
            _contentText.text = content;
            _isForceStop = false;
            _step++;
        }
    }
}
