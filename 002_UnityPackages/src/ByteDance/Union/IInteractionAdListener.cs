/*
 * Receives an interaction ad load result: an error code and message, or the InteractionAd.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdListener
    {
        void OnError(int code, string message);

        void OnInteractionAdLoad(InteractionAd ad);
    }
}
