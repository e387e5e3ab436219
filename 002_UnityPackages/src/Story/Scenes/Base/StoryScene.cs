/*
 * Shows a story section's dialogue on the main UI and moves it forward on user input. The
 * node-updated handlers route by the first node's Type: automatic nodes go to
 * OnAutomaticNodeUpdated, response nodes become a chat bubble with voice, and question nodes
 * become an option list. The first node's motion fields also start the human and robot animations.
 * Clicks on the bubble, an option or the human model call PlotNode.Next. Subclasses change click
 * and automatic handling through the virtual hooks.
 */
using System.Collections.Generic;
using Business;
using Common.System.Base.Data;
using Common.System.Base.UI.Widget;
using Common.System.Utils;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Framework.Raycasting;
using Models;
using Models.Human;
using Models.Utils;
using Numerical;
using Story.Helper;
using Story.Nodes;
using UnityEngine;

namespace Story.Scenes.Base
{
    public class StoryScene : IStoryScene
    {
        public const int SCENE_TYPE_GUIDE = 1;
        public const int SCENE_TYPE_MAIN = 2;
        public const int SCENE_TYPE_TRIGGER = 3;
        public const int SCENE_TYPE_EXTRA = 4;

        private readonly GameObject _gameObject;
        protected Transform UiContainer;
        private AudioSource _audioSource;
        private GameObject _modelObj;
        private GameObject _chatButton;
        private GameObject _baoModel;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        /// <summary>
        /// Set only by the single-node OnNodeUpdated overload; the list overload leaves it as it
        /// was, and a body click advances from it.
        /// </summary>
        protected PlotNode CurrentNode { get; private set; }

        /// <summary>
        /// Counts body clicks while frozen. The click made at count 1 opens the ad dialog and all
        /// other frozen clicks show the cooldown message. Any click made while not frozen resets
        /// the count to 0.
        /// </summary>
        private int _frozenMessageShowCount = 0;

        public StoryScene(GameObject gameObject)
        {
            _gameObject = gameObject;
            Init();
        }
        
        /// <summary>
        /// Takes the shared canvas, audio source, models and chat button from StoryMaster and
        /// points the human model's touch handler at OnClickHumanBody. StoryMaster must already
        /// hold these objects when a scene is constructed.
        /// </summary>
        public void Init()
        {
            UiContainer = StoryMaster.Get().ForegroundCanvasTransform;
            _audioSource = StoryMaster.Get().AudioSource;
            _modelObj = StoryMaster.Get().ModelHuman;
            _modelObj.GetComponent<HumanController>().ModelTouchHelper.ClickAction = OnClickHumanBody;
            _chatButton = StoryMaster.Get().ChatButton.gameObject;
            _baoModel = StoryMaster.Get().ModelBao;
        }

        protected virtual void OnClickHumanBody(List<CubismRaycastHit> hits)
        {
            if (PrefsUtils.IsFrozen())
            {
                if (_frozenMessageShowCount == 1)
                {
                    ShowIncentiveVideo();
                }
                else
                {
                    ShowFrozenChatMessage();
                }
                _frozenMessageShowCount++;
                return;
            }

            KLog.Debug("--- onclick human ---");
            CurrentNode?.Next();
            _frozenMessageShowCount = 0;
        }

        private void ShowIncentiveVideo()
        {
            KLog.Debug("--- show incentive video ---");
            CoolingTimeAdDialog.Show(UiContainer, CoolingTimeAdDialog.Source.SourceFromChat);
        }

        /// <summary>
        /// Shows the root node of the extra story's cooldown section, and does nothing when no such
        /// section exists.
        /// </summary>
        private void ShowFrozenChatMessage()
        {
            StorySection section = StoryConfig.GetExtraStory()?.GetSpecialSection(StorySection.CATEGORY_EXTRA_COOLDOWN);
            if (section == null)
            {
                return;
            }
            ShowChatMessage(section.GetRootNode(PlotNode.SELECT_MODE_NORMAL));
        }

        public virtual void OnNodeUpdated(PlotNode node)
        {
            if (node == null)
            {
                return;
            }
            CurrentNode = node;
            KLog.Debug("--- current = " + CurrentNode.Word);
            List<PlotNode> nodes = new List<PlotNode>(1);
            nodes.Add(node);
            OnNodeUpdated(nodes);
        }
        
        /// <summary>
        /// Shows node.Word in a chat bubble, replacing placeholders first, then plays the node's
        /// voice clip. node must be a ResponsePlotNode, or the cast below throws
        /// InvalidCastException.
        /// </summary>
        private void ShowChatMessage(PlotNode node)
        {
            if (node == null)
            {
                return;
            }
            
            ChatOptionWindow.Get().Dismiss();
            string content = node.Word;
            KLog.Debug("--- show message -- " + node.Word);
            if (StoryStringUtils.IsContainPlaceHolder(content))
            {
                content = StoryStringUtils.Replace(node.Word);
                KLog.Debug("--- replace message = " + content);
            }
            // Both callbacks run OnClickResponseView, so either of them advances from this node.
            ChatMessageView.Show(UiContainer.transform, content, () =>
            {
                OnClickResponseView(node);
            }, () =>
            {
                OnClickResponseView(node);
            });
            ResponsePlotNode response = (ResponsePlotNode) node;
            _audioSource.clip = response.Sound;
            _audioSource.Play();
        }
        
        /// <summary>
        /// An automatic-trigger first node is handed off with no display and no animation.
        /// Otherwise only the first node's Motion and BotMotion are used, with 0 meaning no
        /// animation.
        /// </summary>
        public virtual void OnNodeUpdated(List<PlotNode> nodes)
        {
            if (nodes == null || nodes.Count == 0 || nodes[0] == null)
            {
                return;
            }
            PlotNode first = nodes[0];
            if (first.Type == PlotNode.TYPE_AUTOMATIC_TRIGGER)
            {
                OnAutomaticNodeUpdated(first);
                return;
            }
            ConsumeNodes(nodes);
            if (first.Motion != 0)
            {
                PlayHumanAnimation(first.Motion);
            }
            if (first.BotMotion != 0)
            {
                PlayRobotAnimation(first.BotMotion);
            }
        }

        private void PlayRobotAnimation(int motion)
        {
            if (motion == 0)
            {
                return;
            }

            // A motion of -1 asks for a random robot motion: the first value that Tools.GetRandoms
            // returns over 0..length is used as an index into RandomAnimIds.
            int machineMotion;
            if (motion == -1)
            {
                machineMotion = AnimationIds.Bao.RandomAnimIds[Tools.GetRandoms(0, AnimationIds.Bao.RandomAnimIds.Length, 1)[0]];
            }
            else
            {
                machineMotion = motion;
            }
            
            var anim = AnimationIds.GetAnimHashCodeById(machineMotion);
            ModelAnimationUtils.ChangeBaoState(_baoModel, anim);
        }

        private void PlayHumanAnimation(int motion)
        {
            ModelAnimationUtils.Play(_modelObj, AnimationIds.Aii.Idle);
            ModelAnimationUtils.Play(_modelObj, AnimationIds.GetAnimHashCodeById(motion));
        }
        
        protected virtual void OnAutomaticNodeUpdated(PlotNode node)
        {
            node?.Next();
        }

        /// <summary>
        /// Only response and question nodes are shown. A response shows just the first node; a
        /// question shows the whole list as options.
        /// </summary>
        private void ConsumeNodes(List<PlotNode> nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }
            var first = nodes[0];
            if (first == null)
            {
                return;
            }
            
            KLog.Debug("--- onNodeUpdated ----" + nodes);
            if (first.Type == PlotNode.TYPE_PASSIVE_RESPONSE)
            {
                ShowChatMessage(first);
            } else if (first.Type == PlotNode.TYPE_INITIATIVE_QUESTION)
            {
                ShowOptionWindow(nodes);
            }
        }

        private void ShowOptionWindow(List<PlotNode> nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }
            // The phrases keep the order of nodes, so the index the window reports maps straight
            // back to nodes[index].
            List<string> phrases = new List<string>();
            
            foreach (var node in nodes)
            {
                phrases.Add(node.Word);
            }

            ChatOptionWindow.Get().Show(UiContainer.transform, phrases, _chatButton, index =>
            {
                KLog.Debug("--- on Item click len = " + nodes?.Count + ", index = " + index);
                OnChooseOption(nodes[index]);
            });
            ChatMessageView.Dismiss();
            KLog.Debug("--- nodes = " + nodes.Count);
        }

        /// <summary>
        /// Advances from the chosen option with event state 0, and closes the option window when
        /// nothing follows.
        /// </summary>
        protected virtual void OnChooseOption(PlotNode node)
        {
            KLog.Debug(" --- item click = " + node);
            List<PlotNode> nodes = node.Next();
            if (nodes == null || nodes.Count == 0)
            {
                ChatOptionWindow.Get().Dismiss();
            }
        }

        /// <summary>
        /// Advances first and hides the bubble if nothing follows, then adds the node's Score as
        /// experience; the cast requires a ResponsePlotNode.
        /// </summary>
        protected virtual void OnClickResponseView(PlotNode node)
        {
            var nextNodes = node?.Next();
            if (nextNodes == null || nextNodes.Count == 0)
            {
                ChatMessageView.Dismiss();
            }

            if (node != null)
            {
                int score = ((ResponsePlotNode) node).Score;
                NumericalManager.GetInstance().AddExperience(score);
                KLog.Debug("--- click messge = " + node?.Word);
            }
        }
    }
}
