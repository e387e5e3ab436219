/*
 * Downloads the story archive into persistent data and unpacks it into the story folder there,
 * where StoryConfig reads levels above 1. The single instance comes from get(). start() begins a
 * download unless one is already running or a marker file shows that an earlier unpack finished.
 */
using System.IO;
using Common.Application;
using Common.Application.Net;
using UnityEngine;
using System.IO.Compression;
using Common.System.Base.Data;

namespace Story.Helper
{
    public class StoryDownloader
    {
        private const string URL = "https://downloads.example/story/story_v1.zip";

        private static readonly string ZIP_FILE_PATH = Application.persistentDataPath + "/story/story_v1.zip";
        private static readonly string STORY_FILE_PATH = Application.persistentDataPath + "/story";
        private static readonly string UNZIP_DONE_FILE_PATH = Application.persistentDataPath + "/story/story_v1.unzipped";
        private bool _isDownloading;

        /// <summary>
        /// 获取下载
        /// </summary>
        public static StoryDownloader get()
        {
            return Holder.INSTANCE;
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        public bool start()
        {
            if (_isDownloading)
            {
                return false;
            }
            // The marker is written only after extraction, so an interrupted unpack leaves no
            // marker and start() downloads again.
            if (File.Exists(UNZIP_DONE_FILE_PATH))
            {
                return false;
            }
            UnityNetManager.Instance.DownloadFile(URL, ZIP_FILE_PATH, ActionResult);
            _isDownloading = true;
            return true;
        }

        private void ActionResult(bool success, string result)
        {
            KLog.Debug(("--- story download -- state = " + success + ", result = " + result));

            // Cleared on both success and failure, so a failed download can be retried.
            _isDownloading = false;
            if (!success)
            {
                return;
            }
            Loom.RunAsync(UnZipAction);
        }

        private static void UnZipAction()
        {
            if (!Directory.Exists(STORY_FILE_PATH))
            {
                Directory.CreateDirectory(STORY_FILE_PATH);
            }

            // Overwrites existing files, so a run after a partial extraction replaces them.
            ZipFile.ExtractToDirectory(ZIP_FILE_PATH, STORY_FILE_PATH, true);
            File.Create(UNZIP_DONE_FILE_PATH).Close();

            KLog.Debug(("--- story zip -- state = " + File.Exists(ZIP_FILE_PATH)));
        }

        /// <summary>
        /// Holds the single instance returned by get(); the constructor is private.
        /// </summary>
        private static class Holder
        {
            public static readonly StoryDownloader INSTANCE = new StoryDownloader();
        }

        private StoryDownloader()
        {
        }
    }
}
