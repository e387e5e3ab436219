/*
 * Pangle SDK ad slot kinds, each with a fixed integer value from 0 to 7.
 */
namespace ByteDance.Union
{
    public enum AdSlotType
    {
        Banner = 0,
        InteractionAd = 1,
        Splash = 2,
        CachedSplash = 3,
        Feed = 4,
        RewardVideo = 5,
        FullScreenVideo = 6,
        DrawFeed = 7
    }
}
