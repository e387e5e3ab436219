/*
 * Receives a draw-feed load result: an error, or a read-only list of DrawFeedAd.
 */
using System.Collections.Generic;

namespace ByteDance.Union
{
    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);

        void OnDrawFeedAdLoad(IReadOnlyList<DrawFeedAd> ads);
    }
}
