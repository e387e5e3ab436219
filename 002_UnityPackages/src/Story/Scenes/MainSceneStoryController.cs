/*
 * Sets up the story system when the main scene starts and runs the main-scene steps of the
 * tutorial. Start finds the canvas, chat button and human model by name, initializes StoryMaster,
 * subscribes to StoryEventManager and replays any delayed guide-completion events. Each
 * FeedingGuide message carries a node and a guide kind. Its handler shows its own UI and, once the
 * user finishes, calls Next on the node so the story resumes. OnDestroy removes the subscription.
 */
using System;
using System.Collections.Generic;
using Common.Application;
using Common.System.Base.Data;
using Common.System.Base.UI.Widget;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Framework.Raycasting;
using Main;
using Memory.model;
using Models;
using Models.Human;
using Models.Utils;
using Numerical;
using PersonalInformation;
using Scenes.Base;
using Story.Helper;
using Story.Nodes;
using Story.Scenes.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Story.Scenes
{
    public class MainSceneStoryController : MonoBehaviour
    {
        private Button _btnChat;
        private Canvas _foregroundCanvas;
        private GameObject _humanModel;

        /// <summary>
        /// The memory and chat buttons are shown here only once the guide is finished; during the
        /// guide, the memory-guide steps show them.
        /// </summary>
        private void Start()
        {
            _foregroundCanvas = GameObject.Find("ForegroundCanvas").GetComponent<Canvas>();
            _btnChat = _foregroundCanvas.transform.Find("ChatButton").GetComponent<Button>();
            _humanModel = GameObject.Find("Models/Human/aii");
            StoryDownloader.get().start();
            InitStoryMaster();
            GlobalAudioController.GetInstance().PlayDefaultBgm();
            GlobalAudioController.GetInstance().HumanModel = GameObject.Find("Models/Human/aii");
            GlobalAudioController.GetInstance().SetUiClickSoundFilter(OnFilterUiWidgetEffect);

            KLog.Debug("--- current scene = " + SceneManager.GetActiveScene().name + ", path = " +
                       Application.persistentDataPath);
            if (PrefsUtils.IsGuideFinished())
            {
                ShowUi();
            }
        }

        private void ShowUi()
        {
            _foregroundCanvas.transform.Find("MemoryButton").gameObject.SetActive(true);
            _foregroundCanvas.transform.Find("ChatButton").gameObject.SetActive(true);
        }

        /// <summary>
        /// Click-sound filter: when any clicked object's name contains the chat option item name,
        /// it returns true with the chat item sound path; otherwise it returns false with a null
        /// path.
        /// </summary>
        private bool OnFilterUiWidgetEffect(List<GameObject> objects, out string audio)
        {
            if (objects == null || objects.Count == 0)
            {
                audio = null;
                return false;
            }

            foreach (var gameObject in objects)
            {
                if (!string.IsNullOrEmpty(gameObject.name) &&
                    gameObject.name.Contains(ChatOptionChooseListView.ChatOptionItemViewName))
                {
                    audio = "Audio/SoundEffect/click_chat_item";
                    return true;
                }
            }

            audio = null;
            return false;
        }

        /// <summary>
        /// Subscribes before replaying the delayed guide events, so any FeedingGuide sent
        /// synchronously during the replay is received. StoryMaster is also initialized before the
        /// replay.
        /// </summary>
        private void InitStoryMaster()
        {
            var audioSource = GameObject.Find("Models/MothAudioTarget").GetComponent<AudioSource>();
            var humanModel = GameObject.Find("Models/Human/aii");
            StoryEventManager.GetInstance().Scribe(OnReceivedNewParams);
            StoryMaster.Get().Initialize(_btnChat, audioSource, humanModel, _foregroundCanvas.transform);
            StoryEventManager.GetInstance()
                .ObtainDelayEvents(new[] {"AlarmGuide", "ClothesGuide", "MemoryGuide", "ToolBoxGuide"});
            KLog.Debug("---- main scene start ---");
        }

        private void OnReceivedNewParams(string action, object args)
        {
            if (!string.Equals(action, "FeedingGuide"))
            {
                return;
            }
            if (args == null)
            {
                return;
            }
            // args must be a Dictionary<string, object> with a PlotNode under "node" and a boxed
            // int under "guide". A missing key throws KeyNotFoundException, and a guide value not
            // listed below is ignored.
            Dictionary<string, object> paramsDict = (Dictionary<string, object>) args;
            PlotNode node = (PlotNode) paramsDict["node"];

            switch ((int) paramsDict["guide"])
            {
                case StoryEventConstants.GuideType.MainScene.MemoryGuide:
                    OnMemoryGuide(node);
                    break;
                case StoryEventConstants.GuideType.MainScene.FeedingGuide:
                    OnFeedingGuide(node);
                    break;
                case StoryEventConstants.GuideType.MainScene.FillUserInfoGuide:
                    OnFillUserInfoGuide(node);
                    break;
                case StoryEventConstants.GuideType.MainScene.HighFiveGuide:
                    OnShowHighFiveGuide(node);
                    break;
            }
        }

        /// <summary>
        /// Plays the happy animation, pauses it after the 1f delay passed to Loom, and adds the
        /// high-five prefab on top. Its button removes the prefab, resumes the animation and
        /// advances the story.
        /// </summary>
        private void OnShowHighFiveGuide(PlotNode currentNode)
        {
            ChatMessageView.Dismiss();
            ModelAnimationUtils.Play(_humanModel, AnimationIds.Aii.Happy);
            Loom.QueueOnMainThread(()=> {
                KLog.Debug("--- delay --- ");
                ModelAnimationUtils.PauseAnimation(_humanModel, 0);
            }, 1f);
            var prefab = Resources.Load<GameObject>("Prefabs/MainScene/HighFiveGuide");
            var guideObj = Object.Instantiate(prefab, _foregroundCanvas.transform, false);
            guideObj.transform.Find("GuideHighFive").GetComponent<Button>()
                .onClick.AddListener(() =>
                {
                    Object.Destroy(guideObj);
                    ModelAnimationUtils.ResumeAnimation(_humanModel, 0);
                    currentNode?.Next();
                });
        }

        /// <summary>
        /// First memory-guide step: adds a memory chip, shows a fixed message with the user's name
        /// in it and reveals the memory button. Either bubble callback leads on to the next step.
        /// </summary>
        private void OnMemoryGuide(PlotNode node)
        {
            var model = new MemoryModel();
            model.CollectAChip();
            string userName = PrefsUtils.GetUserName();
            string message = "经过和" + userName + "交谈，我想起了一些回忆，点击可以查看更多哦";
            ChatMessageView.Show(_foregroundCanvas.transform, message, () =>
            {
                OnClickMemoryGuideStep1(node);
            }, () =>
            {
                OnClickMemoryGuideStep1(node);
            });

            _foregroundCanvas.transform.Find("MemoryButton").gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the chat-button hint, then puts the chat button in guide state and makes it
        /// visible until the final step clears that state.
        /// </summary>
        private void OnClickMemoryGuideStep1(PlotNode node)
        {
            var uiObj = _foregroundCanvas.transform.Find("ChatButton");
            ChatButtonController buttonController = uiObj.GetComponent<ChatButtonController>();
            string message = "以后有什么话要跟我说可以点击这里";
            ChatMessageView.Show(_foregroundCanvas.transform, message, () =>
            {
                OnClickMemoryGuideStep2(node, buttonController);
            }, () =>
            {
                OnClickMemoryGuideStep2(node, buttonController);
            });
            buttonController.SetGuideState(true);
            uiObj.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ends the tutorial: clears the guide state, records the guide as finished and sets
        /// experience to 600 by adding the difference. For example, a current 250 adds 350, and a
        /// value above 600 adds a negative amount. It then advances the node and hides the bubble.
        /// </summary>
        private void OnClickMemoryGuideStep2(PlotNode node, ChatButtonController buttonController)
        {
            buttonController.SetGuideState(false);
            PrefsUtils.SetGuideFinished(true);
            
            int currentScore = NumericalManager.GetInstance().GetExperience();
            NumericalManager.GetInstance().AddExperience(600 - currentScore);
            
            node?.Next();
            ChatMessageView.Dismiss();
        }

        /// <summary>
        /// Opens the personal info editor in main-scene mode; its finish callback lets the story
        /// resume.
        /// </summary>
        private void OnFillUserInfoGuide(PlotNode node)
        {
            var guideView = Object.Instantiate(Resources.Load<GameObject>("Prefabs/PersonalInfo/PersonalInfo"));
            var editInfo = guideView.GetComponent<EditInformationScript>();
            editInfo.isFromMainScene = true;
            editInfo.onFinished = (type) => { OnEditUserInfoFinished(type, node); };
        }

        /// <summary>
        /// Finishing with TypeSaveDefault counts as cancel and any other type as finished; the
        /// story then branches on that event state.
        /// </summary>
        private void OnEditUserInfoFinished(int type, PlotNode node)
        {
            int eventState = type == EditInformationScript.TypeSaveDefault
                ? StoryEventConstants.EventState.FillUserInfoGuide.Cancel
                : StoryEventConstants.EventState.FillUserInfoGuide.Finished;
            node?.Next(eventState);
        }

        private static void OnFeedingGuide(PlotNode node)
        {
            node?.Next();
        }

        /// <summary>
        /// Unsubscribes so the singleton stops calling into this destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            StoryEventManager.GetInstance().UnScribe(OnReceivedNewParams);
            GlobalAudioController.GetInstance().StopBgm();
        }
    }
}
