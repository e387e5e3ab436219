/*
 * Receives plot node updates, as a single node or as a list of nodes.
 */
using System.Collections.Generic;
using Story.Nodes;

namespace Story.Scenes.Base
{
    public interface IStoryScene
    {
        void OnNodeUpdated(PlotNode node);
        void OnNodeUpdated(List<PlotNode> nodes);
    }
}
