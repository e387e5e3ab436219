/*
 * Builds one ad or market report as a query string. A static factory such as CREATE_MARKET_VIEW
 * picks the action code ac and the module id mid and passes them to CREATE. CREATE copies the
 * position ids and click flag from an IBusinessRptData and reads the device id, locale, version,
 * carrier codes and channel from DeviceUtils. Callers may then chain setters such as rf or ext, or
 * call the static setLpCode and setReportParam. These must all happen before toReportString, which
 * reads the fields only at that moment. Carrier codes are cached in static fields shared by every
 * instance.
 */
using System.Collections.Generic;
using System.Text;
using BusinessReport.impl;
using BuinessReport.report;
using UnityPackages.Business.CmUtils;

namespace BusinessReport.bean {
    public class BuinessPublicData {
        // 上报相关
        public const int MID_GAMEBOX = 105;
        /// <summary>
        /// Used as mid by the mock factories in place of MID.
        /// </summary>
        public const int MID_MOCK = 300;
        /// <summary>
        /// Values sent as ac. Each factory below maps a report kind to one of these, and
        /// toReportString adds ad_click only when ac equals AC_CLICK.
        /// </summary>
        public const int AC_VIEW = 50;
        public const int AC_DETAIL_VIEW = 51;

        public const int AC_CLICK = 60;
        public const int AC_SUCCESS = 36;
        public const int AC_INSTALL = 38;
        public const int DETAIL_CLICK = 61;
        public const int CANCEL_CLICK = 101;
        public const int AC_ACTIVE = 255;
        public const int AC_DEEPLINK = 256;
        public const int AC_LAND_PAGE = 257;
        public const int PKG_URL_AC_ACTIVE = 258;

        public const int AC_DETAIL_CLICK = 71;

        // sdk 解析 vast 埋点
        public const int VAST_PARSE_START = 110;
        public const int VAST_PARSE_END = 111;

        public const string RF_GAME = "g";
        /// <summary>
        /// toReportString sends miui or jalsavex as download_type, choosing by mIsMiuiShop.
        /// </summary>
        private const string MIUI = "miui";
        private static string JALSAVEX = "jalsavex";

        /// <summary>
        /// The mid used by every factory except the mock ones.
        /// </summary>
        public const int MID = 3785;
        private string mFbpos { get; set; }
        private string mPos { get; set; }
        private int mMid { get; set; }
        private int mAc { get; set; }
        private string mAid { get; set; }
        private string mGAid { get; set; }


        // 地区语言，不超过32位 en_US
        private string mLan;

        // CM SDK 版本号
        private int mCMSVerCode;

        // 来源
        private string mRf;

        //本地渠道号
        private int mChannelid;

        /// <summary>
        /// Starts as an empty string, so ext= is always sent, even when ext was never called.
        /// </summary>
        private string mExt = "";

        private int mGgp = -1;

        /// <summary>
        /// Sent as lp=0 unless setLpCode changes it.
        /// </summary>
        private int mLp = 0;

        private string mMcc = "";
        private string mMnc = "";

        /// <summary>
        /// Sent unchanged as pl on every report.
        /// </summary>
        private string mPl = "2";
        /// <summary>
        /// Sent as v; requestVer overrides the default of 26.
        /// </summary>
        private int mRequestVersion = BuinessDataReporter.PROTOCAL_VERSION;
        private int mDuration;
        private int mPlaytime;
        private int mEvent;
        private bool mIsMiuiShop;
        private bool mIsVastVideo;
        /// <summary>
        /// Filled from the int returned by isClickReported, and sent only on click reports.
        /// </summary>
        private byte mAdClick;

        /// <summary>
        /// Each factory is CREATE with a fixed ac and mid; this one gives ac=50 and mid=3785.
        /// </summary>
        public static BuinessPublicData CREATE_MARKET_VIEW(IBusinessRptData rptData) {
            return CREATE(rptData, AC_VIEW, MID);
        }

        public static BuinessPublicData CREATE_MARKET_DETAIL_VIEW(IBusinessRptData rptData) {
            return CREATE(rptData, AC_DETAIL_VIEW, MID);
        }

        public static BuinessPublicData CREATE_MARKET_CLICK(IBusinessRptData rptData) {
            return CREATE(rptData, AC_CLICK, MID);
        }

        /// <summary>
        /// The caller supplies ac, while mid stays MID.
        /// </summary>
        public static BuinessPublicData CREATE_MARKET_VAST_VIDEO(IBusinessRptData rptData, int ac) {
            return CREATE(rptData, ac, MID);
        }

        public static BuinessPublicData CREATE_VAST_PARSE_START(IBusinessRptData rptData) {
            return CREATE(rptData, VAST_PARSE_START, MID);
        }
        
        public static BuinessPublicData CREATE_VAST_PARSE_END(IBusinessRptData rptData) {
            return CREATE(rptData, VAST_PARSE_END, MID);
        }

        /// <summary>
        /// A null or empty rf leaves mRf null, so the report then carries no rf key.
        /// </summary>
        public static BuinessPublicData CREATE_MARKET_CLICK(IBusinessRptData rptData, string rf) {
            return CREATE(rptData, AC_CLICK, MID).rf(rf);
        }

        /// <summary>
        /// Same view action as CREATE_MARKET_VIEW, but with mid 300.
        /// </summary>
        public static BuinessPublicData CREATE_MARKET_MOCK_VIEW(IBusinessRptData rptData) {
            return CREATE(rptData, AC_VIEW, MID_MOCK);
        }

        public static BuinessPublicData CREATE_MARKET_MOCK_CLICK(IBusinessRptData rptData) {
            return CREATE(rptData, AC_CLICK, MID_MOCK);
        }

        public static BuinessPublicData CREATE_MARKET_SUCCESS(IBusinessRptData rptData, string rf) {
            return CREATE(rptData, AC_SUCCESS, MID).rf(rf);
        }

        public static BuinessPublicData CREATE_MARKET_INSTALL(IBusinessRptData rptData, string rf) {
            return CREATE(rptData, AC_INSTALL, MID).rf(rf);
        }

        public static BuinessPublicData CREATE_MARKET_DETAIL_CLICK(IBusinessRptData rptData) {
            return CREATE(rptData, DETAIL_CLICK, MID);
        }

        public static BuinessPublicData CREATE_MARKET_CLICK_TO_DETAIL(IBusinessRptData rptData) {
            return CREATE(rptData, AC_DETAIL_CLICK, MID);
        }

        // 主题点击上报 ac 为 0
        public static BuinessPublicData CREATE_MARKET(IBusinessRptData rptData) {
            return CREATE(rptData, 0, MID);
        }

        /// <summary>
        /// rptData must not be null because its getters are called at once. All device values are
        /// read here, not when the string is built. lan joins language and country with an
        /// underscore, giving for example en_US.
        /// </summary>
        public static BuinessPublicData CREATE(IBusinessRptData rptData, int ac, int mid) {
            // The (byte) cast runs in the default unchecked context and keeps only the low 8 bits,
            // so 1 stays 1 but 256 becomes 0.
            return new BuinessPublicData() {
                mPos = rptData.getPosId(),
                mMid = mid,
                mAc = ac,
                mAid = DeviceUtils.GetDeviceId(),
                mGAid = "",
                mLan = string.Format("{0}_{1}", DeviceUtils.GetLanguage(), DeviceUtils.GetCountry()),
                mCMSVerCode = DeviceUtils.GetVersionCode(),
                mMcc = getMcc(),
                mMnc = getMnc(),
                mChannelid = DeviceUtils.GetChannelId(),
                mFbpos = rptData.getFbpos(),
                mAdClick = (byte) rptData.isClickReported(),
            };
        }

        /// <summary>
        /// The fields are private, so these static helpers are how outside code sets them. They
        /// take effect only if called before toReportString.
        /// </summary>
        public static void setLpCode(BuinessPublicData data, int code) {
            data.mLp = code;
        }

        /// <summary>
        /// The dictionary is kept by reference, so entries added to it before toReportString are
        /// still sent.
        /// </summary>
        public static void setReportParam(BuinessPublicData data, Dictionary<string, string> reportParam) {
            data.mReportParam = reportParam;
        }

        /// <summary>
        /// Process-wide cache that all instances share. It is public, so other code can preset or
        /// reset it.
        /// </summary>
        public static string MCC_VALUE = null;

        public static string MNC_VALUE = null;

        private Dictionary<string, string> mReportParam;

        private static string getMcc() {
            // A value that is empty or null never counts as cached, so an empty carrier code makes
            // every call query DeviceUtils again. A non-empty code is kept for the rest of the
            // run.
            if (string.IsNullOrEmpty(MCC_VALUE)) {
                MCC_VALUE = DeviceUtils.GetMCC();
                if (string.IsNullOrEmpty(MCC_VALUE)) {
                    MCC_VALUE = "";
                }
            }

            return MCC_VALUE;
        }

        /// <summary>
        /// Same caching rule as getMcc, applied to MNC_VALUE.
        /// </summary>
        private static string getMnc() {
            if (string.IsNullOrEmpty(MNC_VALUE)) {
                MNC_VALUE = DeviceUtils.GetMNC();
                if (string.IsNullOrEmpty(MNC_VALUE)) {
                    MNC_VALUE = "";
                }
            }

            return MNC_VALUE;
        }

        /// <summary>
        /// A null or empty rf is ignored and any earlier value is kept. Every setter returns this
        /// so calls can be chained.
        /// </summary>
        public BuinessPublicData rf(string rf) {
            if (!string.IsNullOrEmpty(rf)) {
                mRf = rf;
            }

            return this;
        }

        /// <summary>
        /// A null ext is stored as it is; string concatenation turns it into ext= with nothing
        /// after it.
        /// </summary>
        public BuinessPublicData ext(string ext) {
            mExt = ext;
            return this;
        }

        /// <summary>
        /// Changing ac to or from AC_CLICK also decides whether ad_click is appended.
        /// </summary>
        public BuinessPublicData ac(int ac) {
            mAc = ac;
            return this;
        }

        public BuinessPublicData duration(int duration) {
            mDuration = duration;
            return this;
        }

        public BuinessPublicData playtime(int playtime) {
            mPlaytime = playtime;
            return this;
        }

        public BuinessPublicData isMiuiShop(bool isMiuiShop) {
            mIsMiuiShop = isMiuiShop;
            return this;
        }

        public BuinessPublicData isVastVideo(bool isVastVideo) {
            mIsVastVideo = isVastVideo;
            return this;
        }

        public BuinessPublicData requestVer(int requestVersion) {
            mRequestVersion = requestVersion;
            return this;
        }

        /// <summary>
        /// Keys come out in a fixed order. For CREATE_MARKET_VIEW with pos p1, the string starts
        /// v=26&amp;ac=50&amp;pos=p1&amp;fbpos=...&amp;mid=3785.
        /// </summary>
        public string toReportString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("v=" + mRequestVersion);
            sb.Append("&ac=" + mAc);
            sb.Append("&pos=" + mPos);
            sb.Append("&fbpos=" + mFbpos);
            sb.Append("&mid=" + mMid);
            sb.Append("&lan=" + mLan);
            sb.Append("&ext=" + mExt);
            sb.Append("&cmver=" + mCMSVerCode);
            // rf is present only after rf was given a non-empty value.
            if (mRf != null) {
                sb.Append("&rf=" + mRf);
            }

            if (mGgp != -1) {
                sb.Append("&g_pg=" + mGgp);
            }

            sb.Append("&mcc=" + mMcc);
            sb.Append("&mnc=" + mMnc);
            sb.Append("&pl=" + mPl);
            sb.Append("&channelid=" + mChannelid);
            sb.Append("&lp=" + mLp);
            // gaid is left out whenever mGAid is empty.
            if (!string.IsNullOrEmpty(mGAid)) {
                sb.Append("&gaid=" + mGAid);
            }

            sb.Append("&aid=" + mAid);
            string imei = DeviceUtils.GetIMEI();
            string apkInstallId = "";

            //appInstallId 按规则解析 避免返回null时上报爆开的情况
            //用户讨论过服务端很多地方对sdk上报的信息没有任何判空处理，这样很容易返回空指针异常导致数据丢失
            if (string.IsNullOrEmpty(apkInstallId)) {
                apkInstallId = "0";
            }

            // A missing IMEI is sent as 0 too, for the same reason as apkInstallId.
            if (string.IsNullOrEmpty(imei)) {
                imei = "0";
            }

            sb.Append("&apk_iid=" + apkInstallId);
            sb.Append("&imei1=" + imei);
            string channel = mIsMiuiShop ? MIUI : JALSAVEX;
            sb.Append("&download_type=" + channel);

            // 上报父类无法获取的参数
            if (mReportParam != null && mReportParam.Count != 0) {
                // Extra pairs follow the fixed keys in dictionary enumeration order. A key equal
                // to a fixed key, such as lp, appears twice in the string.
                foreach (var item in mReportParam) {
                    sb.Append("&").Append(item.Key).Append("=").Append(item.Value);
                }
            }

            // Only click reports end with ad_click; for example ac=60 with the flag 1 ends in
            // &ad_click=1.
            if (AC_CLICK == mAc) {
                sb.Append("&ad_click=" + mAdClick);
            }

            return sb.ToString();
        }
    }
}
