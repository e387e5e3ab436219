/*
 * Holds the per-ad values a report needs and exposes them through the IBusinessRptData getters and
 * setters. BuinessPublicData.CREATE reads the pos id, fbpos and the click-reported flag from it.
 * Fields start as empty strings or zero, with request version 26 and both report switches on.
 * setCommon and getCommon keep an extra key-value map as a single JSON string, which is parsed and
 * rewritten on every call.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BusinessReport.impl;
using BuinessReport.report;

namespace BusinessReport.bean {
    public class BusinessReportData : IBusinessRptData {
        public const string COMMON_KEY_LP = "lp";
        
        //产品注册的pos_id，默认非必须传
        private string mPosId = "";

        // 广告描述,默认非必须传
        private string mAdDesc = "";

        //包名描述，如果mark里头有填卡片的<check>包名列表 需要，模拟状态默认自动设置非必须传
        private string mRptPkgName = "";


        //其他上报点如（mGPagePreAdBizReport, mGPageBizReport）需要
        private string mRptRf = "";
        private int mRptSugType;
        private int mRptResType;


        //如果是三方的广告，地址从m3rdUrl中拷贝默认非必须传
        private string mRptThirdImpUrl = "";
        private string mRptThirdClickUrl = "";

        //下发时的请求版本号，需要
        private int mRequestVersion = BuinessDataReporter.PROTOCAL_VERSION;

        //控制是否需要上报展示
        private bool mNeedRptShow = true;

        //控制是否需要上报点击
        private bool mNeedRptClick = true;

        //通用参数
        private string mCommonJson = "";
        private string mFbpos = "";
        /// <summary>
        /// Stored as an int; BuinessPublicData.CREATE casts it to a byte for ad_click.
        /// </summary>
        private int mClickReported;

        /// <summary>
        /// Puts most fields back to their initial values. mFbpos, mClickReported and mCommonJson
        /// keep whatever they held.
        /// </summary>
        public void clear() {
            mPosId = "";
            mAdDesc = "";
            mRptPkgName = "";
            mRptRf = "";
            mRptSugType = 0;
            mRptResType = 0;
            mRptThirdImpUrl = "";
            mRptThirdClickUrl = "";
            mRequestVersion = BuinessDataReporter.PROTOCAL_VERSION;
            mNeedRptShow = true;
            mNeedRptClick = true;
        }

        public void setPosId(string posId) {
            mPosId = posId;
        }

        public string getPosId() {
            return mPosId;
        }

        public void setAdDes(string des) {
            mAdDesc = des;
        }

        public string getAdDes() {
            return mAdDesc;
        }

        public void setRptPkgName(string rptPkgName) {
            mRptPkgName = rptPkgName;
        }

        public string getRptPkgName() {
            return mRptPkgName;
        }

        public void setRptRf(string rptRf) {
            mRptRf = rptRf;
        }

        public string getRptRf() {
            return mRptRf;
        }

        public void setRptSugType(int rptSugType) {
            mRptSugType = rptSugType;
        }

        public int getRptSugType() {
            return mRptSugType;
        }

        public void setRptResType(int rptResType) {
            mRptResType = rptResType;
        }

        public int getRptResType() {
            return mRptResType;
        }

        public void setThirdImpUrl(string url) {
            mRptThirdImpUrl = url;
        }

        public string getThirdImpUrl() {
            return mRptThirdImpUrl;
        }

        public void setThirdClickUrl(string url) {
            mRptThirdClickUrl = url;
        }

        public string getThirdClickUrl() {
            return mRptThirdClickUrl;
        }

        public void setRequestVersion(int requestVersion) {
            mRequestVersion = requestVersion;
        }

        public int getRequestVersion() {
            return mRequestVersion;
        }

        public void setNeedShowRpt(bool isNeedShowRpt) {
            mNeedRptShow = isNeedShowRpt;
        }

        public bool isNeedShowRpt() {
            return mNeedRptShow;
        }

        public void setNeedClickRpt(bool isNeedClickRpt) {
            mNeedRptClick = isNeedClickRpt;
        }

        public bool isNeedClickRpt() {
            return mNeedRptClick;
        }

        public void setFbpos(string fbpos) {
            mFbpos = fbpos;
        }

        public string getFbpos() {
            return mFbpos;
        }

        public void setClickReported(int clickReported) {
            mClickReported = clickReported;
        }

        /// <summary>
        /// Returns the stored int as it is, 0 until setClickReported is called.
        /// </summary>
        public int isClickReported() {
            return mClickReported;
        }

        // 目前需求返回主页详情页的时间上报，通过给数据存值的形式，xml层面只需要专注获取值即可
        // 上报时使用
        public void setCommon(string objKey, object objValue) {
            // Rebuilds a dictionary from the stored JSON, sets the pair, then serializes
            // everything back. If objKey is already present, its value is replaced. For
            // example, setCommon("lp", 5) on an empty store leaves {"lp":5}.
            try {
                var data = new Dictionary<string, object>();
                // An empty string means there are no earlier entries to carry over.
                if (!string.IsNullOrEmpty(mCommonJson)) {
                    var jsonData =
                        JsonConvert.DeserializeObject<Dictionary<string, object>>(mCommonJson);
                    foreach (var item in jsonData) {
                        data.Add(item.Key, item.Value);
                    }
                }

                data[objKey] = objValue;
                mCommonJson = JsonConvert.SerializeObject(data);
            } catch (System.Exception) {
            }
        }

        /// <summary>
        /// Any failure, such as a missing key or JSON that cannot be parsed, is swallowed and
        /// returns null. Numbers come back as Newtonsoft types, so after setCommon("lp", 5) this
        /// returns a long 5, not an int.
        /// </summary>
        public object getCommon(string objKey) {
            try {
                var data =
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(mCommonJson);
                return data[objKey];
            } catch (System.Exception) {
            }

            return null;
        }
    }
}
