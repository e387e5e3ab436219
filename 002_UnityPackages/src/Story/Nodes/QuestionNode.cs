/*
 * Plot node of the question kind; scenes list these as selectable options.
 */
namespace Story.Nodes
{
    public class QuestionNode : PlotNode
    {
        public override int Type => TYPE_INITIATIVE_QUESTION;

        public QuestionNode(StorySection section) : base(section)
        {
        }
    }
}
