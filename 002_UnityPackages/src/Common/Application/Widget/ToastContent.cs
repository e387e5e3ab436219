/*
 * Shared toast texts: a network error, a reward claimed and viewable in the wardrobe, and a
 * rewarded video failure.
 */
namespace Common.Application.Widget
{
    public class ToastContent
    {

        public const string NetWorkFail = "网络错误";

        public const string UpGradeSuccess = "领取成功，可在衣橱中查看金币";

        public const string AdWatchFaile = "激励视频观看异常";

    }
}
