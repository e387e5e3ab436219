/*
 * Holds one ad entry of a report and serializes it with Json.NET into the JSON object placed in
 * the attach array. Required fields are always written; optional ones are written only when set.
 */
using System;
using System.Collections.Generic;
using BusinessReport.logic;
using Newtonsoft.Json;
using UnityEngine;

namespace BusinessReport.bean
{
    public class BuinessDataItem
    {
        private string mPkgName{ set; get; }
        private int mSug{ set; get; }
        private int mRes{ set; get; }
        private string mDes{ set; get; }
        public int mSeq{ set; get; }
        private string mPlacementId{ set; get; }
        private string mRawJson{ set; get; }
        
        private int mDuration{ set; get; }
        private int mPlaytime{ set; get; }
        private int mEvent{ set; get; }

        /// <summary>
        /// The getter always returns false and the setter discards the value, so the duration,
        /// playtime and event fields are never serialized.
        /// </summary>
        private bool mIsVastVideo
        {
            set{}
            get
            {
                // #20210413 需求变更 暂不上报视频贴片
                return false;
            }
        }

        public BuinessDataItem(string pkgName,int sug,int res,string des)
        {
            // The report goes out as form data, where "&" separates fields, so "&" becomes "_";
            // e.g. "a&b" becomes "a_b". Null stays null.
            this.mPkgName = pkgName == null ? null : pkgName.Replace("&", "_");
            this.mSug = sug;
            this.mRes = res;
            this.mDes = des;
        }
        
        /// <summary>
        /// Example: an item built with pkg "a_b", sug -1, res 80 and des "" gives
        /// {"pkg":"a_b","sug":-1,"res":80,"des":""}, with seq, fbpos and fbmeta absent.
        /// </summary>
        public string toReportString()
        {
            Dictionary<string, object> candidateDict = new Dictionary<string, object>();
            candidateDict["pkg"] = mPkgName;
            candidateDict["sug"] = mSug;
            candidateDict["res"] = mRes;
            candidateDict["des"] = mDes;

            // Both values must be non-empty; either one alone is dropped.
            if (!string.IsNullOrEmpty(mPlacementId) && !string.IsNullOrEmpty(mRawJson))
            {
                candidateDict["fbpos"] = mPlacementId;
                candidateDict["fbmeta"] = mRawJson;
            }

            // Zero and negative values, including the -1 set by createBusDataItem, leave seq out.
            if (mSeq > 0)
            {
                candidateDict["seq"] = mSeq;
            }
            
            if (mIsVastVideo)
            {
                candidateDict["duration"] = mDuration;
                candidateDict["playtime"] = mPlaytime;
                candidateDict["event"] = mEvent;
            }
  
            return JsonConvert.SerializeObject(candidateDict);
        }
    }
}
