// Stand-in for the Java Unity player class and its Activity: the current activity.
namespace Android
{
    public class Activity
    {
    }

    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();
    }
}
