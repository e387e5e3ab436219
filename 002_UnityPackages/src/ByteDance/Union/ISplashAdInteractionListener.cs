/*
 * Receives splash ad click and show events, each with a type code, plus skip and time-over events.
 */
namespace ByteDance.Union
{
    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);

        void OnAdSkip();

        void OnAdTimeOver();
    }
}
