/*
 * A story section holds its parsed Info and a reference back to its container, through which it
 * looks up plot nodes and audio by id. It drives playback by tracking the current node and
 * reporting to a HandleNodeCallback. Start picks a root node and announces the section start,
 * SetNode and SetNodes report node changes, and SetEnd reports the end and then resets. Moving
 * forward is handed to the current PlotNode's Next. The callback has to be set before Start, which
 * calls it without a null check, while the other notifications skip a missing callback.
 */
using System.Collections.Generic;
using Story.Nodes;
using UnityEngine;

namespace Story
{
    public class StorySection
    {
        /// <summary>
        /// Compared against Info.Category; CATEGORY_NORMAL is the fallback category that
        /// StoryContainer accepts when choosing a main or trigger section.
        /// </summary>
        public const int CATEGORY_NORMAL = 0;           // 通用剧情分组
        public const int CATEGORY_MAIN_UPGRADE = 1;     // 大版本升级剧情分组
        public const int CATEGORY_MORNING = 2;          // 时宸剧情-早晨
        public const int CATEGORY_NIGHT = 3;            // 时宸剧情-黑夜
        public const int CATEGORY_NOON = 4;             // 时宸剧情-午后

        public const int CATEGORY_EXTRA_COOLDOWN = 1001;// 额外剧情-冷却动作专用
        public const int CATEGORY_EXTRA_RECALL = 1002;// 额外剧情-召回动作专用

        private readonly StoryContainer _container;
        /// <summary>
        /// Set by SetNode and cleared by Reset; while it is null, Next does nothing.
        /// </summary>
        private PlotNode _currentNode;
        private HandleNodeCallback _callback;

        /// <summary>
        /// 剧情节点处理回调
        /// </summary>
        public interface HandleNodeCallback
        {
            void OnStorySectionStart(StorySection section);
            void OnNodeUpdated(StorySection section, PlotNode node);
            void OnNodeUpdated(StorySection section, List<PlotNode> nodes);
            void OnStorySectionEnd(StorySection section);
        }

        public StorySection(Info info, StoryContainer container)
        {
            SectionInfo = info;
            _container = container;
        }

        /// <summary>
        /// Gets the section info.
        /// </summary>
        /// <value>The section info.</value>
        public Info SectionInfo { get; }

        public PlotNode CurrentNode => _currentNode;

        /// <summary>
        /// 取得 Root 剧情节点
        /// - Type = 3 专属
        /// - 可能是 Type 数组，例如 多个 欢迎剧情
        /// </summary>
        /// <param name="eventState"></param>
        /// <returns></returns>
        public PlotNode GetRootNode(int eventState = 0)
        {
            // A single root id is returned as is, whatever eventState is. In random mode one root
            // is picked uniformly. Otherwise the first root whose EventState equals eventState is
            // chosen, e.g. roots with states [0, 1] and eventState 1 give the second; null if none
            // match.
            int count = SectionInfo.RootNodeIds.Length;
            if (count == 1)
            {
                return GetNode(SectionInfo.RootNodeIds[0]);
            }

            if (SectionInfo.SelectMode == PlotNode.SELECT_MODE_RANDOM)
            {
                return GetNode(SectionInfo.RootNodeIds[Random.Range(0, count)]);
            }

            foreach (string rootNodeId in SectionInfo.RootNodeIds)
            {
                PlotNode node = GetNode(rootNodeId);
                if (node != null && node.EventState == eventState)
                {
                    return node;
                }
            }
            
            return null;
        }

        public HandleNodeCallback Callback
        {
            set => _callback = value;
        }

        public AudioClip GetAudio(string name)
        {
            return _container.GetAudio(name);
        }

        public PlotNode GetNode(string nodeId)
        {
            return _container.GetPlotNode(nodeId);
        }

        public void Start(int eventState = 0)
        {
            PlotNode rootNode = GetRootNode(eventState);
            KLog.Debug($"--- story --- start node = {rootNode}");
            // Nothing starts, and no callback fires, when there is no matching root or the root is
            // already marked.
            if (rootNode == null || rootNode.IsMarked)
            {
                return;
            }
            
            // The start notice goes out before the first node update.
            _callback.OnStorySectionStart(this);
            SetNode(rootNode);
        }

        public void Next(int eventState = 0)
        {
            // Passes eventState to the current node; this is a no-op before Start or after Reset.
            _currentNode?.Next(eventState);
        }

        /// <summary>
        /// 设置 某个剧情节点
        /// </summary>
        /// <param name="node"></param>
        public void SetNode(PlotNode node)
        {
            _currentNode = node;
            _callback?.OnNodeUpdated(this, node);
        }

        /// <summary>
        /// 设置 多个剧情节点
        /// </summary>
        /// <param name="nodes"></param>
        public void SetNodes(List<PlotNode> nodes)
        {
            // Unlike SetNode, this leaves CurrentNode unchanged.
            _callback?.OnNodeUpdated(this, nodes);
        }
        
        public void SetEnd()
        {
            // The end callback runs before Reset, so it still sees the last CurrentNode.
            _callback?.OnStorySectionEnd(this);
            Reset();
        }

        public void Reset()
        {
            // Only the root nodes are reset; ids with no node are skipped.
            foreach (string rootNodeId in SectionInfo.RootNodeIds)
            {
                GetNode(rootNodeId)?.Reset();
            }
            _currentNode = null;
        }

        /// <summary>
        /// 剧情局部级容器 容纳对象
        /// </summary>
        public class Info
        {
            public string Id { get; set; }
            public int SceneType { get; set; }
            public int Category { get; set; }
            /// <summary>
            /// Filled from a comma split, so it holds at least one element.
            /// </summary>
            public string[] RootNodeIds { get; set; }
            public int SelectMode { get; set; }
        }
    }
}
