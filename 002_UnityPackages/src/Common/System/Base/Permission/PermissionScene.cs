namespace Common.System.Base.Permission {
    /// <summary>
    /// 权限场景
    /// </summary>
    public static class PermissionScene {
        /// <summary>
        /// 首页场景
        /// </summary>
        public const int SceneSplash = 1;

        /// <summary>
        /// 互推的第一步--通知
        /// </summary>
        public const int SceneAlarmClock = 2;
    }
}
