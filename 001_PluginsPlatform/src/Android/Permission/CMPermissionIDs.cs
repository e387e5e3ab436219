/*
 * Integer codes that callers put in the ids arrays passed to CMAndroidPermissionSDK.Check and
 * Request.
 */
namespace Plugins.Platform.Android.Permission
{
    public static class CMPermissionIDs
    {
        /// <summary>
        /// The low codes are not contiguous (1, 2, 3, 10, 31, 32, 100), so compare against these
        /// constants rather than ranges.
        /// </summary>
        public const int PermissionFloatWindow = 1;
        public const int PermissionListenNotification = 2;
        public const int PermissionAutoStart = 3;
        public const int PermissionWriteSettings = 31;
        public const int PermissionScreenLockDisplay = 32;
        public const int PermissionBackgroundStart = 100;
        public const int PermissionAllowNotification = 10;

        /// <summary>
        /// From here the codes run contiguously from 10001 to 10011.
        /// </summary>
        public const int PermissionCallPhone = 10001;
        public const int PermissionReadPhoneState = 10002;
        public const int PermissionReadExternalStorage = 10003;
        public const int PermissionWriteExternalStorage = 10004;
        public const int PermissionReadContacts = 10005;
        public const int PermissionAnswerPhoneCalls = 10006;
        public const int PermissionCamera = 10007;
        public const int PermissionReadCallLog = 10008;
        public const int PermissionWriteCallLog = 10009;
        public const int PermissionWriteContacts = 10010;
        public const int PermissionRecordAudio = 10011;
    }
}
