/*
 * Checks the two characters and several screen animations by stepping the engine frame by frame.
 * It covers touch and click detection on Aii, where she looks when a press is held, the idle
 * timer, tilt reactions and the outfit parameter. It also covers Bao's level-up animation, the
 * progress bar tween, the hologram and the dialog options. Press sets the mouse and advances
 * exactly one frame per call. In reads layer 0 of an animator, and Live.At looks components up by
 * scene-tree path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Live2D.Cubism.Core;
using Models.Human;
using Models.Skins;
using Numerical;
using Scenes.Base;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CharacterTests : FreshGame
    {
        /// <summary>
        /// Paths to Aii's model and to the animated root under Bao inside it.
        /// </summary>
        private const string Aii = "Models/Human/aii", Bao = Aii + "/BaoRoot/BaoAnimRoot";

        /// <summary>
        /// True when layer 0 of the animator at that path is in the named state.
        /// </summary>
        private static bool In(string model, string state) => Live.At<Animator>(model).GetCurrentAnimatorStateInfo(0).IsName(state);

        private static void Press(Vector3 at, bool down)
        {
            Input.mousePosition = at;
            Input.SetMouseButton(0, down);
            Engine.Step();
        }

        [Fact]
        public void TouchIsDispatchedAndOnlyAStillPressIsAClick()
        {
            Play("MainScene");
            var touch = Live.At<HumanController>(Aii).ModelTouchHelper;
            var events = new List<int>();
            var clicks = 0;
            // Records each touch event's action code and adds up the hits of each click.
            touch.TouchAction = e => events.Add(e.Action);
            touch.ClickAction = hits => clicks += hits.Count;
            Do("tap");
            // A tap gives actions 1 then 2 and one click hit, and plays the click_human sound.
            Assert.Equal(("1,2", 1), (string.Join(",", events), clicks));
            Assert.Equal("click_human", Live.At<AudioSource>("MAudioManager/SoundEffectObject").clip.name);
            var centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
            events.Clear();
            // A press held still for two frames and then released still counts as a click: actions
            // 1,2, and clicks rise to 2.
            Press(centre, true);
            Press(centre, true);
            Press(centre, false);
            Assert.Equal(("1,2", 2), (string.Join(",", events), clicks));
            events.Clear();
            // Moving 10 pixels while pressed adds action 3 between down and up and counts no
            // click, so clicks stays at 2.
            Press(centre, true);
            Press(centre + new Vector3(10, 0), true);
            Press(centre + new Vector3(10, 0), false);
            Assert.Equal(("1,3,2", 2), (string.Join(",", events), clicks));
        }

        [Fact]
        public void APressHeldBesideAiiTurnsHerThatWayAndOneOnHerDoesNot()
        {
            Play("MainScene");
            float Angle(string axis) => Live.At<CubismParameter>(Aii + "/Parameters/PARAM_ANGLE_" + axis).Value;
            Do("tap");
            // A tap leaves both head angles at 0.
            Assert.Equal((0f, 0f), (Angle("X"), Angle("Y")));
            // Holding at the right edge, a quarter of the way up, for two frames turns the X angle
            // past 5 and the Y angle below -2.
            Press(new Vector3(Screen.width, Screen.height / 4f), true);
            Press(new Vector3(Screen.width, Screen.height / 4f), true);
            Assert.True(Angle("X") > 5 && Angle("Y") < -2);
        }

        [Fact]
        public void IdleCharacterPlaysARandomAnimationEvery33Seconds()
        {
            Play("MainScene");
            // At 31.5 s Aii is still idle. One second later one of the listed animations is
            // playing and has not finished, so the switch falls between 31.5 s and 32.5 s.
            Engine.RunSeconds(31.5f);
            Assert.True(In(Aii, "BaseLayer.Idle"));
            Engine.RunSeconds(1);
            var names = new[] {"idle", "rubbing_eyes", "shake_right", "shake_left", "happy", "hold_arms", "yawn", "touch_head", "shy", "love", "liaomei", "scratching_head", "think", "feel_awkward"};
            Assert.Contains(names, n => In(Aii, n));
            Assert.True(Live.At<Animator>(Aii).GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
        }

        [Fact]
        public void TiltMakesBothCharactersReact()
        {
            Play("MainScene");
            // A tilt of -0.8 on x starts shake_right; +0.8 after levelling starts shake_left.
            Do("tilt -0.8 0 0");
            Assert.True(In(Aii, "shake_right"));
            Do("wait 0.5");
            Do("tilt -0.9 0 0");
            // held tilted further: the shake plays on, it does not start again
            Assert.True(Live.At<Animator>(Aii).GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);
            Do("tilt 0 0 0");
            Do("tilt 0.8 0 0");
            Assert.True(In(Aii, "shake_left"));
            var bao = Live.At(Aii + "/BaoRoot").transform;
            // Tilting y to 1 plays dizziness and turns Bao upside down, so the rotated up vector
            // has y = -1; y = -1 turns Bao upright again.
            Do("tilt 0 1 0");
            Assert.True(In(Aii, "dizziness"));
            Assert.Equal(-1, (bao.rotation * new Vector3(0, 1, 0)).y, 3);
            Do("tilt 0 -1 0");
            Assert.Equal(1, (bao.rotation * new Vector3(0, 1, 0)).y, 3);
        }

        [Fact]
        public void OutfitParameterIsKeptAndWrittenEachFrame()
        {
            // The saved outfit value 30 is loaded into Param and written back every frame over any
            // other value; a new Skin value appears one frame later.
            PlayerPrefs.SetInt("human_skin_aii", 30);
            Play("MainScene", 2);
            var param = Live.At<CubismParameter>(Aii + "/Parameters/Param");
            Assert.Equal(30, param.Value);
            param.Value = 0;
            Engine.Step();
            Assert.Equal(30, param.Value);
            Live.At<ModelSkinController>(Aii).Skin = -15;
            Engine.Step();
            Assert.Equal(-15, param.Value);
        }

        [Fact]
        public void BaoShowsTheLevelOnlyWhenItRises()
        {
            Play("MainScene");
            // 20 experience is not enough for a level; 20 + 580 = 600 reaches level 1 and Bao
            // plays the level-up emotion.
            NumericalManager.GetInstance().AddExperience(20);
            Engine.Step();
            Assert.False(In(Bao, "CurrentLevel"));
            NumericalManager.GetInstance().AddExperience(580);
            Engine.Step();
            Assert.Equal(1, NumericalManager.GetInstance().GetLevel());
            Assert.True(In(Bao, "Emotion_Levelup"));
        }

        [Fact]
        public void ProgressBarTweensToItsTargetAndBack()
        {
            Play("MainScene");
            var bar = Live.At<ProgressBarController>("MainScene/_progressBar");
            // The bar tweens towards 40: part way at 0.5 s, at 40% with the indicator shown by 1.1
            // s, and the indicator hidden by 3.1 s. It is back at 0% 1.1 s after ResetProgress.
            bar.AddProgress(40);
            Engine.RunSeconds(0.5f);
            Assert.InRange(bar.progress, 1, 39);
            Engine.RunSeconds(0.6f);
            Assert.Equal(("40%", true), (bar.progressText.text, bar.progressIndicatorTransform.gameObject.activeInHierarchy));
            Engine.RunSeconds(2);
            Assert.False(bar.progressIndicatorTransform.gameObject.activeInHierarchy);
            bar.ResetProgress();
            Engine.RunSeconds(1.1f);
            Assert.Equal("0%", bar.progressText.text);
        }

        [Fact]
        public void HologramShowsAndHidesOnItsKeys()
        {
            Play("ToolBoxScene");
            var holo = Live.At<ToolBoxBaoHologramController>("ToolBoxScene/BaoHologram");
            var area = (RectTransform) holo.transform;
            // Q shows the light at once and within 1.3 s opens the area to height 100 with the
            // mask off; A closes it to 0 within 0.5 s, turns the mask on and fades the light out.
            Do("key Q");
            Assert.True(holo.uiLightImage.gameObject.activeInHierarchy);
            Engine.RunSeconds(1.3f);
            Assert.Equal((100f, false), (area.sizeDelta.y, holo.holoMask.enabled));
            Do("key A");
            Engine.RunSeconds(0.5f);
            Assert.Equal((0f, true, 0f), (area.sizeDelta.y, holo.holoMask.enabled, holo.uiLightImage.color.a));
        }

        [Fact]
        public void DialogOptionsDropInOnKeyAAndTheChosenOneGoes()
        {
            Play("MainScene");
            var dialog = Live.At<DialogSelectController>("ForegroundCanvas/DialogSelect");
            var options = dialog.dialogOptionTransforms;
            // The three options start hidden. Key A shows them, with the middle one starting 70
            // above its place, and within 0.7 s all sit at 0 and are opaque.
            Assert.Equal(3, options.Length);
            Assert.DoesNotContain(options, o => o.gameObject.activeInHierarchy);
            Do("key A");
            Assert.Equal(70, options[1].anchoredPosition.y, 0);
            Engine.RunSeconds(0.7f);
            Assert.All(options, o => Assert.Equal((1f, 0f), (o.GetComponent<Image>().color.a, o.anchoredPosition.y)));
            // Picking the middle option plays the particle, moves the first option down to -70,
            // fades the third out and scales the chosen one up; all are hidden 0.3 s later.
            dialog.OnSelectDialog(new PointerEventData(EventSystem.current) {pointerPress = options[1].gameObject});
            Assert.True(dialog.dialogParticle.isPlaying);
            Engine.RunSeconds(0.6f);
            Assert.Equal((-70f, 0f), (options[0].anchoredPosition.y, options[2].GetComponent<Image>().color.a));
            Assert.True(options[1].localScale.x > 1);
            Engine.RunSeconds(0.3f);
            Assert.DoesNotContain(options, o => o.gameObject.activeInHierarchy);
        }
    }
}
