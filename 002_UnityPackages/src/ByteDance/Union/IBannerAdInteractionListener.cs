/*
 * Receives banner ad click and show events, each with an int type code.
 */
namespace ByteDance.Union
{
    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);
    }
}
