/*
 * Receives a feed load result: an error, or a read-only list of FeedAd.
 */
using System.Collections.Generic;

namespace ByteDance.Union
{
    public interface IFeedAdListener
    {
        void OnError(int code, string message);

        void OnFeedAdLoad(IReadOnlyList<FeedAd> ads);
    }
}
