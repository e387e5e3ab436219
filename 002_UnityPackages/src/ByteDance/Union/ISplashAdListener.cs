/*
 * Receives a splash ad load result: an error code and message, or the SplashAd.
 */
namespace ByteDance.Union
{
    public interface ISplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(SplashAd ad);
    }
}
