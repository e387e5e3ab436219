/*
 * Runs the tutorial section, where a node with an Action string starts a scene jump instead of
 * simply advancing. Clicks on such nodes go to HandleAction, which caches the node and then either
 * messages the already active scene with FeedingGuide or loads the target scene. When a
 * guide-completion event later arrives through StoryEventManager, OnFinishedGuide resumes from the
 * cached node with the reported event state. Nodes without an Action fall back to the StoryScene
 * handling.
 */
using System;
using System.Collections.Generic;
using Common.System.Base.Data;
using Scenes.Base;
using Story.Nodes;
using Story.Scenes.Base;
using UnityEngine;

namespace Story.Scenes
{
    public class GuideStoryScene : StoryScene
    {
        private const string GuideIdAlarmSuccessful = "8";
        private const string GuideIdAlarmFirstSetSuccessful = "7";

        /// <summary>
        /// The node whose Action was handled last. OnFinishedGuide resumes from it, so it must be
        /// set before any completion event arrives.
        /// </summary>
        private PlotNode _currentGuideNode;

        public GuideStoryScene(GameObject gameObject) : base(gameObject)
        {
            StoryEventManager.GetInstance().Scribe(OnReceived);
        }

        protected override void OnChooseOption(PlotNode node)
        {
            if (!OnClickGuideNode(node))
            {
                base.OnChooseOption(node);
            }
        }

        protected override void OnClickResponseView(PlotNode node)
        {
            if (!OnClickGuideNode(node))
            {
                // The two alarm-success response nodes branch on whether the clothes guide is
                // still pending. They skip the base handler, so no Score is added for them.
                if (node.Id == GuideIdAlarmSuccessful || node.Id == GuideIdAlarmFirstSetSuccessful)
                {
                    if (OnAlarmSuccessfulGuide(node))
                    {
                        return;
                    }
                }
                base.OnClickResponseView(node);
            }
        }
        
        private static bool OnAlarmSuccessfulGuide(PlotNode node)
        {
            if (node == null)
            {
                return false;
            }

            bool isNeedShowClothesGuide = PrefsUtils.IsNeedShowClothesGuide();
            node.Next(isNeedShowClothesGuide
                ? StoryEventConstants.EventState.ClothesGuide.NeedShow
                : StoryEventConstants.EventState.ClothesGuide.DoNotNeedShow);
            return true;
        }

        /// <summary>
        /// In the guide, an automatic node acts only when it has an Action; otherwise the story
        /// does not advance from it.
        /// </summary>
        protected override void OnAutomaticNodeUpdated(PlotNode node)
        {
            if (node == null || string.IsNullOrEmpty(node.Action))
            {
                return;
            }
            HandleAction(node);
        }

        private bool OnClickGuideNode(PlotNode node)
        {
            if (node == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(node.Action))
            {
                return false;
            }
            
            KLog.Debug("--- on choose node - " + node.Word + ", action =" + node.Action);
            HandleAction(node);
            return true;
        }
        
        private void HandleAction(PlotNode node)
        {
            if (node == null || string.IsNullOrEmpty(node.Action))
            {
                return;
            }

            _currentGuideNode = node;
            KLog.Debug("--- cache current node = " + _currentGuideNode.Word);
            // Action must be an absolute URI, or new Uri throws UriFormatException. Only the
            // jumpscene scheme leads to any action, although the node is cached whatever the
            // scheme.
            Uri uri = new Uri(node.Action);
            if (uri.Scheme == "jumpscene")
            {
                // If the target scene is already active, its URL parameters plus the node are sent
                // at once as FeedingGuide. Otherwise the scene is loaded and the node waits in
                // _currentGuideNode.
                if (MSceneManager.IsCurrentActiveScene(MSceneManager.GetSceneNameFromUrl(node.Action)))
                {
                    var paramsTemp = MSceneManager.GetParamsFromUrl(node.Action);
                    paramsTemp["node"] = node;
                    StoryEventManager.GetInstance().SendMessage("FeedingGuide", paramsTemp);
                }
                else
                {
                    MSceneManager.LoadSceneByUrlAsync(node.Action, false, "TransitionScene", false);
                    KLog.Debug("--- before jump = " + _currentGuideNode?.Word);
                }
            }
        }

        /// <summary>
        /// args must be a boxed int, or the unboxing cast throws.
        /// </summary>
        public void OnReceived(string action, object args)
        {
            if (action == "AlarmGuide" || action == "ClothesGuide" || action == "MemoryGuide" || action == "ToolBoxGuide")
            {
                int eventState = (int) args;
                OnFinishedGuide(eventState);
            }
        }

        private void OnFinishedGuide(int eventState)
        {
            // A cached node with no children finishes the guide by requesting the memory guide.
            // Otherwise the section category is set and the story continues from the node with
            // eventState.
            if (_currentGuideNode.Children == null || _currentGuideNode.Children.Count == 0)
            {
                Dictionary<string, object> paramsTemp = new Dictionary<string, object>
                {
                    ["node"] = _currentGuideNode,
                    ["guide"] = StoryEventConstants.GuideType.MainScene.MemoryGuide
                };
                StoryEventManager.GetInstance().SendMessage("FeedingGuide", paramsTemp);
                return;
            }
            
            _currentGuideNode.SetSectionCategory(1);
            _currentGuideNode?.Next(eventState);
            KLog.Debug("--- on finished guide = " + _currentGuideNode?.Word);
        }
    }
}
