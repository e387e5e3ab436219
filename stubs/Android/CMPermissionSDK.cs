// Stand-in for the Java permission SDK: grants requested ids and remembers them in permissions.json (GAME_DENY_PERMISSIONS=1 refuses).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Android
{
    /// <summary>
    /// Each request is answered at once, before request returns, and no dialog is shown. A real
    /// Android permission request asks the user and answers later.
    /// </summary>
    public class CMPermissionSDK
    {
        private static readonly CMPermissionSDK Instance = new CMPermissionSDK();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "permissions.json");

        public static CMPermissionSDK getInstance() => Instance;

        public bool request(Activity activity, int[] ids, AndroidJavaProxy callback)
        {
            var denied = Environment.GetEnvironmentVariable("GAME_DENY_PERMISSIONS") == "1";
            if (!denied) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Granted().Union(ids)));
            callback.Invoke("onCallback", denied ? 2 : 1);
            return true;
        }

        public bool check(Activity activity, int[] ids) => ids.All(Granted().Contains);

        private static int[] Granted()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<int[]>(File.ReadAllText(FilePath)) : new int[0];
        }
    }
}
