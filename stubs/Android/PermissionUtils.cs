// Stand-in for the Java permission-ids helper: the permission ids each permission scene asks for (null = none).
namespace Android
{
    public static class PermissionUtils
    {
        public static int[] getPermissionsBySceneId(int sceneId)
        {
            switch (sceneId)
            {
                case 1:
                    return new[] {10002, 10004}; // phone state, external storage
                case 2:
                    return new[] {1, 32, 100}; // float window, lock-screen display, background start
                default:
                    return null;
            }
        }
    }
}
