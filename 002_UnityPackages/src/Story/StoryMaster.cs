/*
 * A singleton that links story sections to the UI scenes that display them. Initialize stores the
 * main-scene references and wires the chat button. On the first call it starts the guide section
 * if the guide is unfinished, otherwise the main section. On later calls it re-shows the current
 * node. Sections report back through HandleNodeCallback, and Present switches the tracked section,
 * resetting the previous one, and fetches or creates the StoryScene for its type, one per type,
 * kept in _scenes. When the current section ends, the guide scene is dropped and the next section
 * starts on a later frame through Loom.
 */
using System.Collections.Generic;
using Common.Application;
using Common.System.Base.Data;
using Scenes.Constant;
using Story.Helper;
using Story.Nodes;
using Story.Scenes;
using Story.Scenes.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Story
{
    // 剧情调度：持有主场景引用，选取剧情片段并交给对应的剧情场景展示
    public class StoryMaster : StorySection.HandleNodeCallback
    {
        /// <summary>
        /// Holds the single instance. The constructor is private, so Get is the only way to reach
        /// it.
        /// </summary>
        private static class Holder
        {
            internal static readonly StoryMaster Instance = new StoryMaster();
        }

        public static StoryMaster Get()
        {
            return Holder.Instance;
        }

        /// <summary>
        /// Scenes are keyed by scene type and re-initialized each time GetScene returns a cached
        /// one.
        /// </summary>
        private readonly Dictionary<int, StoryScene> _scenes = new Dictionary<int, StoryScene>();
        private StorySection _section;
        private StoryScene _scene;

        public Button ChatButton { get; private set; }
        public AudioSource AudioSource { get; private set; }
        public GameObject ModelHuman { get; private set; }
        public GameObject ModelBao { get; private set; }
        public Transform ForegroundCanvasTransform { get; private set; }

        private StoryMaster()
        {
        }

        public void Initialize(Button chatButton, AudioSource audioSource, GameObject humanModel, Transform foregroundCanvas)
        {
            ChatButton = chatButton;
            AudioSource = audioSource;
            ModelHuman = humanModel;
            ForegroundCanvasTransform = foregroundCanvas;
            ModelBao = GameObject.Find(ObjectName.Model.RobotModelRoot);
            ChatButton.onClick.AddListener(OnClickChatButton);
            // _section is null on first entry and after the current section has ended.
            if (_section == null)
            {
                StartNextSection();
                return;
            }

            // --- 重新进入主场景：刷新引用，重新展示当前剧情 ---
            _scene.Init();
            // Re-sending the current node makes the freshly initialized scene redraw it. _scene is
            // set together with _section in Present.
            _scene.OnNodeUpdated(_section.CurrentNode);
        }

        private void StartNextSection()
        {
            StoryContainer container = StoryConfig.GetStory();
            // The guide is tried first while the guide-finished flag is false.
            if (!PrefsUtils.IsGuideFinished())
            {
                StartSection(GetGuideSection(container));
            }

            // _section is only set through Present. If no guide section exists, or starting it
            // produced no callback, the main section is started instead.
            if (_section == null)
            {
                StartSection(StoryContainer.GetMainSection(container));
            }
        }

        private void StartSection(StorySection section)
        {
            if (section == null)
            {
                return;
            }

            // The callback is set before Start so that events raised by Start reach this object.
            section.Callback = this;
            section.Start();
        }

        private static StorySection GetGuideSection(StoryContainer container)
        {
            for (int i = 0; i < container.GetSectionCount(); i++)
            {
                StorySection section = container.GetSection(i);
                // Returns the first section whose type is the guide type, or null if there is
                // none.
                if (section.SectionInfo.SceneType == StoryScene.SCENE_TYPE_GUIDE)
                {
                    return section;
                }
            }

            return null;
        }

        // 聊天按钮：列出触发剧情的话题
        private void OnClickChatButton()
        {
            // Gets the trigger sections for the current time category. Nothing is shown when the
            // list is null or empty.
            List<StorySection> sections = StoryContainer.GetTriggerSections(StoryConfig.GetTriggerStory(),
                StoryConfig.GetCategoryByTime());
            if (sections == null || sections.Count == 0)
            {
                return;
            }

            // Each topic is a section's root node. They go to the current scene, or to a trigger
            // scene when no scene has been presented yet.
            List<PlotNode> topics = new List<PlotNode>(sections.Count);
            foreach (StorySection section in sections)
            {
                // Each offered section gets this callback, so choosing a topic routes its events
                // here.
                section.Callback = this;
                topics.Add(section.GetRootNode());
            }

            (_scene ?? GetScene(StoryScene.SCENE_TYPE_TRIGGER)).OnNodeUpdated(topics);
        }

        private StoryScene Present(StorySection section)
        {
            // The same section leaves everything as it is. A different one resets the old section,
            // for example the main one when a trigger topic is chosen, and picks the scene
            // matching the new section's type.
            if (section != _section)
            {
                _section?.Reset();
                _section = section;
                _scene = GetScene(section.SectionInfo.SceneType);
            }

            return _scene;
        }

        private StoryScene GetScene(int sceneType)
        {
            if (_scenes.TryGetValue(sceneType, out StoryScene scene))
            {
                scene.Init();
                return scene;
            }

            GameObject gameObject = ForegroundCanvasTransform.gameObject;
            switch (sceneType)
            {
                case StoryScene.SCENE_TYPE_GUIDE:
                    scene = new GuideStoryScene(gameObject);
                    break;
                case StoryScene.SCENE_TYPE_TRIGGER:
                    scene = new TriggerStoryScene(gameObject);
                    break;
                case StoryScene.SCENE_TYPE_EXTRA:
                    scene = new ExtraStoryScene(gameObject);
                    break;
                // Any type not listed, including the main type, uses MainStoryScene.
                default:
                    scene = new MainStoryScene(gameObject);
                    break;
            }

            _scenes[sceneType] = scene;
            return scene;
        }

        public void OnStorySectionStart(StorySection section)
        {
            Present(section);
        }

        public void OnNodeUpdated(StorySection section, PlotNode node)
        {
            Present(section).OnNodeUpdated(node);
        }

        public void OnNodeUpdated(StorySection section, List<PlotNode> nodes)
        {
            Present(section).OnNodeUpdated(nodes);
        }

        public void OnStorySectionEnd(StorySection section)
        {
            // Ends from sections that are not current are ignored, such as topic sections that
            // were offered but not the one being shown.
            if (section != _section)
            {
                return;
            }

            if (_scene is GuideStoryScene guide)
            {
                // --- 引导结束后不再接收引导事件 ---
                StoryEventManager.GetInstance().UnScribe(guide.OnReceived);
                // Dropping the cached guide scene means any later guide-type request builds a new
                // one.
                _scenes.Remove(StoryScene.SCENE_TYPE_GUIDE);
            }

            // --- 等本次点击处理完（片段重置、对话框关闭）后再开始下一段 ---
            _section = null;
            // Queued with zero delay, this runs in Loom's next Update. Because _section is null by
            // then, StartNextSection picks the guide again if its flag is still unfinished, and
            // the main section otherwise.
            Loom.QueueOnMainThread(StartNextSection);
        }
    }
}
