/*
 * Ad placement ids passed to the rewarded-video manager by UpgradeAdDialog.
 */
namespace Business.Utils
{
    public class PlaceIdConstant
    {
        public const string CoolingTimeAd = "YOUR_COOLING_TIME_AD_PLACE_ID";
        public const string UpGradeAd = "YOUR_UPGRADE_AD_PLACE_ID";
    }
}
