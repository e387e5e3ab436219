/*
 * Models one step of a branching story as a node whose children are looked up by id in its
 * StorySection. Next marks the node as visited and picks the following node or nodes: the lone
 * child, a random child, or every child whose EventState matches. It reports that choice through
 * the section's SetNode, SetNodes or SetEnd. Peek makes a similar choice among unvisited children
 * without telling the section, and Reset clears the visited marks down the tree so a section can
 * be replayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Story.Scenes.Base;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Story.Nodes
{
    public abstract class PlotNode
    {
        public const int TYPE_PASSIVE_RESPONSE = 1;
        public const int TYPE_INITIATIVE_QUESTION = 2;
        public const int TYPE_AUTOMATIC_TRIGGER = 3;
        public abstract int Type { get; }

        public const int SELECT_MODE_NORMAL = 0;
        public const int SELECT_MODE_RANDOM = 1;
        
        /// <summary>
        /// Owning section, used to resolve child ids, report where the story moves and reach the
        /// section info.
        /// </summary>
        protected readonly StorySection _section;

        public string Id { get; set; }
        public string Action { get; set; }
        public int EventState { get; set; }
        public int Motion { get; set; }
        public int BotMotion { get; set; }
        public string Word { get; set; }
        /// <summary>
        /// Visited flag, set by every Peek and Next call on this node; Peek uses it to skip
        /// children already passed through.
        /// </summary>
        public bool IsMarked { get; set; }
        public string[] ChildrenIds { get; set; }

        public int SelectMode { get; set; } = SELECT_MODE_NORMAL;

        /// <summary>
        /// Builds a new list on every read by looking up each id in the section. When there are no
        /// ids it returns null, not an empty list, which is why callers check for both.
        /// </summary>
        public List<PlotNode> Children
        {
            get
            {
                if (ChildrenIds == null || ChildrenIds.Length == 0)
                {
                    return null;
                }
                List<PlotNode> children = new List<PlotNode>(ChildrenIds.Length);
                children.AddRange(ChildrenIds.Select(childId => _section.GetNode(childId)));
                return children;
            }
        }

        protected PlotNode(StorySection section)
        {
            _section = section;
        }
        
        /// <summary>
        /// Returns the first unvisited child whose EventState equals eventState, or null. For
        /// example, unvisited children with states 0 and 2 and eventState 2 give the second child.
        /// </summary>
        public PlotNode Peek(int eventState)
        {
            IsMarked = true;
            List<PlotNode> children = Peek();
            if (children == null)
            {
                return null;
            }

            foreach (var plotNode in children)
            {
                if (plotNode.EventState == eventState)
                {
                    return plotNode;
                }
            }
            return null;
        }
        
        public List<PlotNode> Peek()
        {
            IsMarked = true;
            List<PlotNode> children = Children;
            if (children == null || children.Count == 0)
            {
                return null;
            }

            if (children.Count == 1)
            {
                if (!children[0].IsMarked)
                {
                    return children;
                }

                return null;
            }

            List<PlotNode> result = new List<PlotNode>();
            foreach (PlotNode plotNode in children)
            {
                if (!plotNode.IsMarked)
                {
                    result.Add(plotNode);
                }
            }

            if (result.Count != 0)
            {
                return result;
            }
            
            return null;
        }

        /// <summary>
        /// Advances from this node and returns the chosen node or nodes, or null when the section
        /// ends. eventState only matters when there are several children and the mode is normal; a
        /// single child is taken whatever its state.
        /// </summary>
        public List<PlotNode> Next(int eventState = 0)
        {
            IsMarked = true;
            List<PlotNode> children = Children;
            // --- children is null mean it's over when it comes to end node ---
            if (children == null || children.Count == 0)
            {
                _section?.SetEnd();
                return null;
            }
            
            // --- children is only 1 and update node ---
            if (children.Count == 1)
            {
                _section?.SetNode(children[0]);
                return children;
            }

            // Random mode picks one child uniformly. The int overload of Random.Range excludes its
            // upper bound, so the index stays within 0..Count-1.
            if (SelectMode == SELECT_MODE_RANDOM)
            {
                var index = Random.Range(0, children.Count);
                var selectNode = children[index];
                _section?.SetNode(selectNode);
                List<PlotNode> result = new List<PlotNode>(1);
                result.Add(selectNode);
                return result;
            }

            // --- children more than 1 and filter with event state ---
            List<PlotNode> nodes = new List<PlotNode>();
            // Normal mode keeps every non-null child whose EventState matches exactly. For
            // example, children with states 0, 1, 1 and eventState 1 give two nodes, which are
            // reported through SetNodes.
            foreach (PlotNode plotNode in children)
            {
                // --- strictly match  ---
                if (plotNode != null && plotNode.EventState == eventState)
                {
                    nodes.Add(plotNode);
                }
            }
            
            // No matching child ends the section, the same as having no children.
            if (nodes.Count == 0)
            {
                _section?.SetEnd();
                return null;
            }

            if (nodes.Count == 1)
            {
                //--- update single node ---
                _section?.SetNode(nodes[0]);
            }
            else
            {
                _section?.SetNodes(nodes);
            }

            return nodes;
        }

        /// <summary>
        /// Clears the visited flag on this node and, recursively, on its descendants. In a
        /// guide-type section nothing is cleared, so guide progress stays marked.
        /// </summary>
        public void Reset()
        {
            if (GetSceneType() == StoryScene.SCENE_TYPE_GUIDE)
            {
                return; // --- 1 means guide section ---
            }
            
            List<PlotNode> children = Children;
            if (children != null)
            {
                foreach (PlotNode child in children)
                {
                    child?.Reset();                    
                }
            }

            IsMarked = false;
        }

        public int GetSceneType()
        {
            return _section.SectionInfo.SceneType;
        }

        /// <summary>
        /// Writes to the section info that every node of this section shares.
        /// </summary>
        public void SetSectionCategory(int type)
        {
            _section.SectionInfo.Category = type;
        }
    }
}
