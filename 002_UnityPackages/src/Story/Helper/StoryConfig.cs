/*
 * Static cache and loader for story data. GetStory picks the main story file for the current or
 * given level and keeps one container for the last level asked for. It also starts a background
 * MD5 check of that file, which quits the application on a mismatch. Trigger and extra stories are
 * built once from fixed streaming-asset paths. GetCategoryByTime maps the current time section to
 * a story category, and Destroy clears the cached state.
 */
using UnityEngine;
using Common.System.Base.Data;
using Common.Application;
using Common.System.Utils;

namespace Story.Helper
{
    /// <summary>
    /// 剧情配置信息
    /// </summary>
    public class StoryConfig
    {
        public const string JSON_FILE = "story.json";

        /// <summary>
        /// Formatted with the level; e.g. level 3 gives "/story/level_3.st".
        /// </summary>
        private const string STORY_PATH = "/story/level_{0}.st";
        private static int _currentLevel = -1;
        private static StoryContainer _storyContainer = null;
        private static StoryContainer _triggerStoryContainer = null;
        private static StoryContainer _extraStoryContainer = null;

        #region MD5
        /// <summary>
        /// Indexed by level, so GetStory accepts levels 0 to 10 only; an empty entry skips the
        /// check for that level.
        /// </summary>
        private static readonly string[] STORY_HASH =
            {
                "",
                "",
                "70c116abf894243ea2b9b35f82320c30",
                "90306bf65afa967aeb2ea178b08908de",
                "1a2bbf5ca026ace8ae6b82a184d40432",
                "5c4db8a19bc54a517c8cf521f6338f31",
                "c1863b6f9275d4e2bb74d49636dbdc63",
                "355681fa56378b37bf7112e785364114",
                "",
                "",
                ""
            };

        #endregion

        #region StoryPath
        private static readonly string TRIGGER_STORY_PATH = Application.streamingAssetsPath + "/story/trigger.st";
        private static readonly string EXTRA_STORY_PATH = Application.streamingAssetsPath + "/story/extra.st";
        #endregion

        #region PublicMethod
        public static StoryContainer GetStory()
        {
            return GetStory(GetBotLevel());
        }

        public static StoryContainer GetStory(int level)
        {
            // Returns the cached container only for the same level; a different level replaces it.
            if (_currentLevel == level)
                return _storyContainer;
            var path = GetStoryPath(level);
            KLog.Debug(("--- story main story path = " + path));
            // The check runs in the background while the container is built at once, so a mismatch
            // quits the app after loading has already begun.
            CheckFileAsync(path, STORY_HASH[level]);
            _storyContainer = new StoryContainer(path);
            _currentLevel = level;
            return _storyContainer;
        }

        public static StoryContainer GetTriggerStory()
        {
            if (_triggerStoryContainer == null)
                _triggerStoryContainer = new StoryContainer(TRIGGER_STORY_PATH);
            return _triggerStoryContainer;
        }

        public static StoryContainer GetExtraStory()
        {
            if (_extraStoryContainer == null)
                _extraStoryContainer = new StoryContainer(EXTRA_STORY_PATH);
            return _extraStoryContainer;
        }
        #endregion

        #region PrivateMethod

        private static string GetStoryPath(int level)
        {
            string path = string.Format(STORY_PATH, level);
            KLog.Debug("---- story get level === " + level + "---");
            // Levels 1 and below come from streaming assets; higher levels come from persistent
            // data, where StoryDownloader unpacks the story files.
            if (level <= 1)
                return Application.streamingAssetsPath + path;
            return Application.persistentDataPath + path;
        }

        /// <summary>
        /// 获取等级
        /// </summary>
        private static int GetBotLevel()
        {
            return Numerical.NumericalManager.GetInstance().GetLevel();
        }

        #endregion

        /// <summary>
        /// 根据时间获取category
        /// </summary>
        public static int GetCategoryByTime()
        {
            var currentTime = TimeUtils.GeCurrentTimeSection();
            // Morning, noon and night map to their own categories; any other section gives the
            // normal category.
            switch (currentTime)
            {
                case TimeUtils.TimeSection.Morning:
                    return StorySection.CATEGORY_MORNING;
                case TimeUtils.TimeSection.Noon:
                    return StorySection.CATEGORY_NOON;
                case TimeUtils.TimeSection.Night:
                    return StorySection.CATEGORY_NIGHT;
                default: return StorySection.CATEGORY_NORMAL;
            }
        }

        public static void Destroy()
        {
            // Resets the level cache so the next GetStory rebuilds it; the extra story container
            // is left as it is.
            _storyContainer = null;
            _triggerStoryContainer = null;
            _currentLevel = -1;
        }

        private static void CheckFileAsync(string filePath, string hash)
        {
            if (string.IsNullOrEmpty(hash))
                return;
            Loom.RunAsync(() =>
            {
                CheckFileAction(filePath, hash);
            });
        }

        private static void CheckFileAction(string filePath, string hash)
        {
            var md5 = Common.System.Utils.Tools.GetFileMd5(filePath);
            // Any difference from the expected hash queues Application.Quit on the main thread.
            if (!string.Equals(md5, hash))
            {
                Loom.QueueOnMainThread(Application.Quit);
            }
        }
    }
}
