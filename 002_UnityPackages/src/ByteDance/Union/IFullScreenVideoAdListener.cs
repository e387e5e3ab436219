/*
 * Receives full-screen video results: an error, the loaded ad, and a separate cached notice.
 */
namespace ByteDance.Union
{
    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);

        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);

        void OnFullScreenVideoCached();
    }
}
