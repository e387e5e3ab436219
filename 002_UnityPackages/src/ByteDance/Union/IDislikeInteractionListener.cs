/*
 * Receives the chosen dislike option as a position and value, or a cancel.
 */
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
        void OnSelected(int position, string value);

        void OnCancel();
    }
}
