/*
 * Device type codes for the backend: Android is "1" and iOS is "0".
 */
namespace UnityPackages.Business.CmNetwork
{
    public class Constant
    {
        public const string DEVICE_TYPE_ANDROID = "1";
        public const string DEVICE_TYPE_IOS = "0";
    }
}
