/*
 * Drives the startup flow through splash, agreement, preface, transition and main scene with Play,
 * engine steps and Do commands (click, toggle, tree, wait). Tree dumps the live hierarchy, which
 * shows active objects, components, texts and audio clips. Other tests check scene-URL parameter
 * parsing, re-registering an event handler while it is being called, the UI-name-to-prefab table,
 * and reopening a form that is already shown.
 */
using System.IO;
using Common.Application;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using Scenes;
using Scenes.Base;
using Splash;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : FreshGame
    {
        /// <summary>
        /// Hierarchy paths of the splash and preface forms under UiManager, used to build click and
        /// toggle commands.
        /// </summary>
        private const string S = "UiManager/UiSplash(Clone)", P = "UiManager/UiPrefacePlot(Clone)";

        private string Tree()
        {
            // Out is cleared first, so the returned text holds only this tree dump.
            Out.GetStringBuilder().Clear();
            Do("tree");
            return Out.ToString();
        }

        [Fact]
        public void FirstStartNeedsTheAgreementAsksPermissionAndOpensThePreface()
        {
            Play("Splash");
            var splash = Object.FindObjectOfType<SplashScript>();
            Assert.True(splash._firstGuideContainer.activeInHierarchy);
            Assert.False(splash._loadingContainer.activeInHierarchy);
            // Start is pressed before the agreement box is ticked: the splash stays open and no
            // permissions file is written.
            Do("click " + S + "/_startButton");
            Assert.Contains("UiSplash(Clone)", Tree());
            Assert.False(File.Exists(Path.Combine(DataDir, "permissions.json")));
            // The protocol text opens a web view on the privacy URL; its back button removes the
            // view again.
            Do("click " + S + "/_protocolText");
            var web = Object.FindObjectOfType<UniWebView>();
            Assert.Equal("https://policies.example/privacy", web.Url);
            Assert.True(web.Shown);
            Do("click UiManager/UiNormalWebview(Clone)/_back");
            Assert.DoesNotContain("UiNormalWebview", Tree());
            Do("toggle " + S + "/_checkBox");
            Do("click " + S + "/_startButton");
            // A single step after ticking the box and pressing start is enough to write
            // permissions.json and swap the splash for the preface.
            Engine.Step();
            Assert.True(File.Exists(Path.Combine(DataDir, "permissions.json")));
            var tree = Tree();
            Assert.Contains("UiPrefacePlot(Clone) [PrefacePlotScript]", tree);
            Assert.DoesNotContain("UiSplash", tree);
        }

        [Fact]
        public void PrefaceNarratesFiveLinesChangesStepsAndGoesToMainScene()
        {
            StartServer();
            Play("Splash");
            Do("toggle " + S + "/_checkBox");
            Do("click " + S + "/_startButton");
            Engine.Step();
            // The preface opens with the raining background music.
            Assert.Contains("BgmObject Audio(raining)", Tree());
            // The first tap plus five steps shows the opening line.
            Do("click " + P + "/_bgImage");
            Engine.Step(5);
            Assert.Contains("Text\"下雨了...哎~好累哦~终于可以回家了~\"", Tree());
            // The other four lines, with the picture and sound each one brings; every line needs
            // two taps, each followed by five steps.
            string[] lines = {"咦？这是什么？", "今天我好像没有快递啊，可是...的确放在我门口", "什么东西啊，这么大个儿？", "什么！什么东西啊！"};
            string[] pictures = {"step2", "step2", "step3", "step3"};
            // A bare object name followed by a newline in the tree means that object holds no
            // clip, as with BgmObject once the opening line has passed.
            string[] sounds = {"SoundEffectObject\n", "SoundEffectObject\n", "Audio(open_door)", "Audio(box_shasha_effect)"};
            for (var i = 0; i < 4; i++)
            {
                Do("click " + P + "/_bgImage");
                Engine.Step(5);
                Do("click " + P + "/_bgImage");
                Engine.Step(5);
                var tree = Tree();
                Assert.Contains("Text\"" + lines[i] + "\"", tree);
                Assert.Contains("RawImage(" + pictures[i] + ")", tree);
                Assert.Contains(sounds[i], tree);
                Assert.Contains("BgmObject\n", tree);
            }
            Assert.False(PrefsUtils.IsPrefacePlotFinish());
            // One more tap after the last line marks the preface finished and moves to
            // TransitionScene, and waiting 5 seconds reaches MainScene.
            Do("click " + P + "/_bgImage");
            Engine.Step();
            Assert.True(PrefsUtils.IsPrefacePlotFinish());
            Assert.Equal("TransitionScene", SceneManager.GetActiveScene().name);
            Do("wait 5");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ReturningPlayerLoadsToHundredPercentAndActivatesMainScene()
        {
            StartServer();
            // With the preface already finished, the splash skips the first guide and shows the
            // loading bar.
            PrefsUtils.SetPrefacePlotFinish(true);
            Play("Splash");
            var splash = Object.FindObjectOfType<SplashScript>();
            Assert.False(splash._firstGuideContainer.activeInHierarchy);
            Assert.True(splash._loadingContainer.activeInHierarchy);
            // Straight after Play the bar is part way, between 0.1 and 0.99, while the active
            // scene is still Splash.
            Assert.InRange(splash._progressBar.value, 0.1f, 0.99f);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            Do("wait 5");
            Assert.Equal("100%", splash._progressText.text);
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TransitionShowsScreenshotAndWaitsForTheHologramEnd()
        {
            StartServer();
            // The camera is given so the transition can take a screenshot for its background.
            TransitionManager.GetInstance().LoadSceneWithTransition("MainScene", new GameObject().AddComponent<Camera>());
            Engine.Step(3);
            var scene = Object.FindObjectOfType<TransitionScene>();
            Assert.NotNull(scene._bgImage.sprite);
            var anim = scene._baoAnimRoot.GetComponent<Animator>();
            // The animator's layer 5 is checked, which the transition's state names put under
            // Movement Layer.
            Assert.True(anim.GetCurrentAnimatorStateInfo(5).IsName("Movement Layer.Loading"));
            // After 2.7 seconds the animation is leaving its loading state but the scene has not
            // changed; 1.2 seconds more (3.9 in total) reaches MainScene.
            Engine.RunSeconds(2.7f);
            Assert.True(anim.GetCurrentAnimatorStateInfo(5).IsName("Movement Layer.LoadingOut"));
            Assert.Equal("TransitionScene", SceneManager.GetActiveScene().name);
            Engine.RunSeconds(1.2f);
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SceneUrlParamsAreTypedAndTakenOnce()
        {
            // Only the jumpscene scheme on host app.example is accepted; each value is read as the
            // type of the default passed to GetParam.
            Assert.NotNull(MSceneManager.LoadSceneByUrlAsync("jumpscene://app.example/MainScene?guide=3&speed=1.5&sound=true&name=aii"));
            Assert.Equal(3, MSceneManager.GetParam("guide", 0));
            Assert.Equal(1.5f, MSceneManager.GetParam("speed", 0f));
            // A third argument of true takes the value out, so the next read of sound falls back
            // to the default false.
            Assert.True(MSceneManager.GetParam("sound", false, true));
            Assert.False(MSceneManager.GetParam("sound", false));
            Assert.Equal("x", MSceneManager.GetParam("missing", "x"));
            // GetParams hands over the remaining set once; the next call returns null.
            Assert.Equal("aii", MSceneManager.GetParams()["name"]);
            Assert.Null(MSceneManager.GetParams());
            Assert.Null(MSceneManager.LoadSceneByUrlAsync("https://app.example/MainScene?guide=3"));
            Assert.Null(MSceneManager.LoadSceneByUrlAsync("jumpscene://other.example/MainScene"));
            // A newer URL replaces the stored parameters, and an empty guide= falls back to the
            // default 0.
            MSceneManager.LoadSceneByUrlAsync("jumpscene://app.example/MainScene?speed=2&guide=");
            Assert.Equal(2f, MSceneManager.GetParam("speed", 0f));
            Assert.Equal(0, MSceneManager.GetParam("guide", 0));
        }

        [Fact]
        public void AOneTimeHandlerMayRegisterForTheNextEvent()
        {
            int calls = 0;
            EventCallBack once = null;
            // The handler registers itself again while it runs; two sends giving two calls show
            // the new registration is kept for the next event.
            once = p =>
            {
                calls++;
                EventManager.Instance.RegisterEvent(EventID.CoinRefresh, once, true);
            };
            EventManager.Instance.RegisterEvent(EventID.CoinRefresh, once, true);
            EventManager.Instance.SendEvent(EventID.CoinRefresh);
            EventManager.Instance.SendEvent(EventID.CoinRefresh);
            Assert.Equal(2, calls);
        }

        [Fact]
        public void UiConfigMapsKnownNamesToPrefabs()
        {
            UIDefines.LoadData();
            Assert.Equal("Prefabs/UI/UiPrefacePlot", UIDefines.GetUiByName("UiPrefacePlot"));
            // An unknown UI name maps to an empty path, and OpenUi returns null for it.
            Assert.Equal("", UIDefines.GetUiByName("UiNothing"));
            Assert.Null(UiManager.Instance.OpenUi("UiNothing"));
        }

        [Fact]
        public void ReopeningAShownFormThatHidesOthersKeepsItShown()
        {
            Play("Splash");
            var splash = Object.FindObjectOfType<SplashScript>();
            // HideOther is set on the splash that is already open, and OpenUi is called for it
            // again.
            splash.showMode = UIFormShowMode.HideOther;
            UiManager.Instance.OpenUi("UiSplash", null, UiManager.Instance.GetTransform());
            // The form stays under the transform passed to OpenUi.
            Assert.Same(UiManager.Instance.GetTransform(), splash.transform.parent);
        }
    }
}
