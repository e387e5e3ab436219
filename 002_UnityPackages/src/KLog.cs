/*
 * A static logging front end that sends messages to LogJar. LogJar is set up once with a BuglyLog
 * backend by the static constructor. Each overload without a tag forwards to its tagged twin using
 * "Unity".
 */
using Shield.Log;
using Shield.Log.BuglyExt;

public class KLog
{
    private const string TAG = "Unity";
    private const string BUGLY_APP_ID = "YOUR_BUGLY_APP_ID";
    private static bool isInit = false;

    static KLog()
    {
        init();
    }

    /// <summary>
    /// The isInit guard makes repeated calls do nothing, so the static constructor and any explicit
    /// caller can both run it.
    /// </summary>
    public static void init()
    {
        if (isInit)
        {
            return;
        }

        LogJar.Init(new BuglyLog(BUGLY_APP_ID, null));
        isInit = true;
    }

    public static void Debug(string format, params object[] args)
    {
        Debug(TAG, format, args);
    }

    public static void Debug(string tag, string format, params object[] args)
    {
        try
        {
            LogJar.Debug(tag, format, args);
        }
        catch (System.Exception)
        {
        }
    }

    public static void Error(string format, params object[] args)
    {
        Error(TAG, format, args);
    }

    public static void Error(string tag, string format, params object[] args)
    {
        LogJar.Error(tag, format, args);
    }

    public static void Info(string format, params object[] args)
    {
        Info(TAG, format, args);
    }

    public static void Info(string tag, string format, params object[] args)
    {
        LogJar.Info(tag, format, args);
    }

    public static void Warning(string format, params object[] args)
    {
        Warning(TAG, format, args);
    }

    public static void Warning(string tag, string format, params object[] args)
    {
        LogJar.Warning(tag, format, args);
    }

    /// <summary>
    /// Exceptions go straight to LogJar with no tag.
    /// </summary>
    public static void Exception(System.Exception e)
    {
        LogJar.Exception(e);
    }
}
