// Stand-in for the Java notch helper: a screen without a notch.
namespace Android
{
    public static class NotchScreenUtil
    {
        public static bool checkNotchScreen() => false;

        public static int getNotchHeight() => 0;
    }
}
