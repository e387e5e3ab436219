/*
 * Plot node whose Type is the automatic-trigger kind, which scenes act on without displaying it.
 */
namespace Story.Nodes
{
    public class AutoTriggerNode : PlotNode
    {
        public AutoTriggerNode(StorySection section) : base(section)
        {
        }

        public override int Type => TYPE_AUTOMATIC_TRIGGER;
    }
}
