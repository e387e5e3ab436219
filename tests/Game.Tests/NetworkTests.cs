/*
 * Exercises the game's HTTP layer against the test server from the BusinessGame base. It covers
 * the NetworkManager singleton's Get, Post and PostString calls, the static UnityNetManager
 * helpers, the header signature, image loading, ad and install reports, and the story zip
 * download. Each test logs in or starts the server, then fires requests whose callbacks store
 * replies in locals. It advances the engine with Engine.Step so the requests can be answered. It
 * then checks what the server recorded in Server.Requests or Server.Reports against the stored
 * replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using BusinessReport.bean;
using BusinessReport.impl;
using BusinessReport.logic;
using Common.Application.Net;
using Newtonsoft.Json.Linq;
using Story;
using Story.Helper;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.IxmeDex;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : BusinessGame
    {
        /// <summary>
        /// Account endpoint shared by most tests; the server's reply to it carries a coin_list and
        /// a ret field that the asserts read.
        /// </summary>
        const string Me = "https://api-server.example/1/api/me";

        /// <summary>
        /// Shorthand for the NetworkManager singleton, so every test goes through the same
        /// instance.
        /// </summary>
        static NetworkManager Net => SingleTon<NetworkManager>.Instance;

        [Fact]
        public void GetPostAndPostStringReachTheServer()
        {
            var user = LogIn();
            // got and posted start null, so a non-null value proves a reply arrived; missing
            // starts non-null, so a final null proves its callback ran and was handed null.
            JObject got = null, posted = null, missing = new JObject();
            Net.Get<JObject>(Me, new Dictionary<string, object> { { "token", user.Token } }, r => got = r);
            // With the account type, PostString is recorded as "form", whereas Post with the same
            // type is recorded as "json" in EachRequestTypeIsEncodedItsOwnWay.
            Net.PostString<JObject>(NetworkImp.TYPE_REQUEST_ACCOUNT, Me, new Dictionary<string, string> { { "token", user.Token } }, r => posted = r);
            Net.Post<JObject>(NetworkImp.TYPE_REQUEST_BUSINESS, "https://api-server.example/1/none", new Dictionary<string, object>(), r => missing = r);
            Engine.Step(2);
            // TakeLast(3) keeps only the three requests sent here, and Order() sorts the labels so
            // the check does not depend on the order they arrive in.
            Assert.Equal(new[] { "GET query", "POST business", "POST form" }, Server.Requests.TakeLast(3).Select(r => r.Method + " " + r.Encoding).Order());
            Assert.Equal(1000, (long)got["coin_list"][0]["count"]);
            Assert.Equal(1000, (long)posted["coin_list"][0]["count"]);
            // The unknown /1/none path yields no usable object, so the callback is called with
            // null rather than skipped.
            Assert.Null(missing);
        }

        [Fact]
        public void RequestsToAServerThatIsDownReportFailure()
        {
            // Starting and then stopping the server leaves its address with nothing listening, so
            // every request below must fail.
            StartServer().Stop();
            // Starts non-null, so the Assert.Null below shows that the failure still reaches the
            // callback, with null.
            JObject got = new JObject();
            var ok = new List<bool>();
            // A null parameter dictionary is accepted.
            Net.Get<JObject>(Me, null, r => got = r);
            // The three UnityNetManager overloads (query GET, form POST and raw JSON string POST)
            // each report success as their first callback argument.
            UnityNetManager.Get(Me, null, (success, text) => ok.Add(success));
            UnityNetManager.Post(Me, new Dictionary<string, string> { { "n", "7" } }, (success, text) => ok.Add(success));
            UnityNetManager.Post(Me, "{\"n\":7}", (success, text) => ok.Add(success));
            Engine.Step(2);
            Assert.Null(got);
            Assert.Equal(new[] { false, false, false }, ok);
        }

        [Fact]
        public void UnityNetManagerSendsQueryValuesWholeAndLoadsBundles()
        {
            var user = LogIn();
            // The value holds & and =, so it arrives whole only if it is escaped into the query
            // string; a null callback is accepted.
            UnityNetManager.Get(Me, new Dictionary<string, string> { { "token", user.Token }, { "name", "Tom & Jerry=1" } }, null);
            AssetBundle bundle = null;
            UnityNetManager.Instance.GetAssetBundle("https://story.example/story/story_v1.zip", (success, error, ab) => bundle = ab);
            Engine.Step(2);
            // Single also proves that exactly one GET hit /1/api/me.
            Assert.Equal("Tom & Jerry=1", (string)Server.Requests.Single(r => r.Method == "GET" && r.Path == "/1/api/me").Fields["name"]);
            // Non-null means the bundle callback ran with a loaded AssetBundle.
            Assert.NotNull(bundle);
        }

        /// <summary>
        /// Each request type constant maps to the encoding label the server records, and n=7 must
        /// decode back to 7 under every encoding.
        /// </summary>
        [Theory]
        [InlineData(NetworkImp.TYPE_REQUEST_ACCOUNT, "json")]
        [InlineData(NetworkImp.TYPE_REQUEST_SHOP, "shop")]
        [InlineData(NetworkImp.TYPE_REQUEST_WALLET, "wallet")]
        [InlineData(NetworkImp.TYPE_REQUEST_BUSINESS, "business")]
        public void EachRequestTypeIsEncodedItsOwnWay(int type, string encoding)
        {
            var user = LogIn();
            JObject reply = null;
            Net.Post<JObject>(type, Me, new Dictionary<string, object> { { "token", user.Token }, { "n", 7 } }, r => reply = r);
            Engine.Step(2);
            // Last() is the request just sent, since each case sends exactly one.
            var request = Server.Requests.Last();
            Assert.Equal(encoding, request.Encoding);
            Assert.Equal(7, (int)request.Fields["n"]);
            Assert.Equal(0, (int)reply["ret"]);
        }

        [Fact]
        public void HeaderSignatureIsTheSaltedHashOfTheSession()
        {
            LogIn();
            // Expected signature: an HMAC-SHA1 keyed with the salt, taken over the UTF-8 bytes of
            // the local header session id.
            var mac = new HMACSHA1(Encoding.UTF8.GetBytes("YOUR_APP_SALT")).ComputeHash(Encoding.UTF8.GetBytes(UserInfoManager.getLocalHeaderSid()));
            // The base64 result is made URL-safe ('+' becomes '-', '/' becomes '_', trailing '='
            // padding dropped) before it is compared.
            Assert.Equal(Convert.ToBase64String(mac).Replace('+', '-').Replace('/', '_').TrimEnd('='), HttpUtils.getHeaderSig());
            // Once the server checks with a different salt, the client's signature no longer
            // matches, so device login reports failure.
            Server.AppSalt = "ANOTHER_SALT";
            bool? loggedIn = null;
            BusinessSDK.Instance.LoginHelper().DeviceLogin((ok, info) => loggedIn = ok && info != null);
            Engine.Step(4);
            // loggedIn must be false rather than still null, which shows the login callback ran.
            Assert.False(loggedIn);
        }

        [Fact]
        public void ImageLoaderPutsTheProductIconOnTheImage()
        {
            StartServer();
            // A fresh loader caches under this data folder, where a png of another picture is kept.
            typeof(SingleTon<HttpImageLoader>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new HttpImageLoader());
            Directory.CreateDirectory(Path.Combine(DataDir, "Cache", "png"));
            // The cached file holds text rather than a picture, so a 16-pixel-wide texture shows
            // the icon came from the served png.
            File.WriteAllText(Path.Combine(DataDir, "Cache", "png", "png.png"), "another picture");
            var image = new GameObject("icon").AddComponent<Image>();
            SingleTon<HttpImageLoader>.Instance.LoadImg<Sprite>("https://wallet-service.example/img/coin_1.png", ImageLoaderType.png, null, image);
            Engine.Step(2);
            Assert.Equal(16, image.sprite.texture.width);
            // Loading a local texture needs no engine step; the sprite is assigned at once and
            // named after the texture.
            SingleTon<HttpImageLoader>.Instance.LoadLocalImg("Textures/coin", image);
            Assert.Equal("coin", image.sprite.name);
        }

        [Fact]
        public void AdReportReachesTheCollector()
        {
            StartServer();
            // Each report call is followed by its own step, so the show report is sent before the
            // click report and Server.Reports keeps that order.
            AdBusinessRptAdapter.Instance.reportThirdShow("com.example.game", "1001", "2002", 1);
            Engine.Step();
            AdBusinessRptAdapter.Instance.reportThirdClick("com.example.game", "1001", "2002", 1, 1);
            Engine.Step();
            // The show report is sent with ac 50 and the click report with ac 60.
            Assert.Equal(new[] { "50", "60" }, Server.Reports.Select(r => r["ac"]));
            // Both reports share v 26 and the two position arguments as pos and fbpos, and attach
            // is a one-item JSON array built from the package and the final argument 1 as res.
            Assert.All(Server.Reports, r => Assert.Equal(("26", "1001", "2002", "[{\"pkg\":\"com.example.game\",\"sug\":-1,\"res\":1,\"des\":\"\"}]"),
                (r["v"], r["pos"], r["fbpos"], r["attach"])));
            // Only the click report is checked for ad_click; here it is "1".
            Assert.Equal("1", Server.Reports[1]["ad_click"]);
        }

        [Fact]
        public void ReportCarriesTheLatestCommonValue()
        {
            StartServer();
            var data = new BusinessReportData();
            // Setting the same common key twice keeps the last value, so the install report is
            // built from false.
            data.setCommon(BusinessRptDataConst.IS_MIUI_SHOP_CARD, true);
            data.setCommon(BusinessRptDataConst.IS_MIUI_SHOP_CARD, false);
            new BusinessReporterImp().reportInstall(data);
            Engine.Step();
            // download_type is the value the reporter derives from the false flag.
            Assert.Equal("jalsavex", Server.Reports.Single()["download_type"]);
        }

        [Fact]
        public void StoryZipIsFetchedAndUnpacked()
        {
            StartServer();
            // The downloader keeps its folder and state for the whole process.
            const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
            // Reads the downloader's private static target folder, which stays the same for the
            // whole test process.
            var folder = (string)typeof(StoryDownloader).GetField("STORY_FILE_PATH", Static).GetValue(null);
            // Clears the busy flag on the downloader instance, so an earlier test's download
            // cannot stop this one from starting.
            typeof(StoryDownloader).GetField("_isDownloading", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(StoryDownloader.get(), false);
            // Deleting the folder forces a full fetch and unpack instead of reusing earlier files.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Play("MainScene");
            var unpacked = Path.Combine(folder, "level_8.st");
            // Polls up to 50 times at 100 ms each (5 seconds) without stepping the engine, so the
            // unpacking has to make progress by itself.
            for (int i = 0; i < 50 && !File.Exists(unpacked); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(4, new StoryContainer(unpacked).GetSectionCount());
            // The zip stays in the folder next to the unpacked level file.
            Assert.True(File.Exists(Path.Combine(folder, "story_v1.zip")));
        }
    }
}
