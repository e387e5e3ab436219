/*
 * Sends click, detail-click, jump-to-detail, download-success and install reports through the
 * shared base steps. The two click kinds also ping the third-party click-tracking links after
 * queuing the main report. The post runs as a coroutine, so these pings don't wait for it.
 */
using System;
using System.Collections.Generic;
using BusinessReport.bean;
using DefaultNamespace;
using Shield.Log;
using UnityPackages.Business.CmNetwork;

namespace BusinessReport.impl
{
    public class BusinessReportClick: BusinessReportBase
    {
        public static void doRptClick(IBusinessRptData rptData)
        {
            BuinessDataItem bdi = createBusDataItem(rptData);
            BuinessPublicData bpd = createPublicData(rptData, BUS_RPT_TYPE_CLICK);
            
            //20220411 兼容top激励视频错误回传lp参数的问题
            int lp = 0;
            // Only a boxed int is used. Any other type, or a missing value, leaves lp at 0, and
            // setLpCode is called either way.
            object lpobj = rptData.getCommon("lp");
            if (lpobj != null && lpobj is int)
            {
                lp = (int) lpobj;
            }
            BuinessPublicData.setLpCode(bpd, lp);
            
            doExecute(bdi, bpd);
            
            string thirdClickUrl = rptData.getThirdClickUrl();
            // Whitespace-only link strings are skipped here, while the detail click only checks
            // for null or empty.
            if (!string.IsNullOrWhiteSpace(thirdClickUrl))
            {
                reportThirdClickTrack(thirdClickUrl);
            }
        }
        
        private static void reportThirdClickTrack(string urls)
        {
            // The literal text "null" is treated the same as having no links.
            if (string.IsNullOrEmpty(urls) || "null".Equals(urls))
            {
                return ;
            }
            
            try
            {
                // Expects a JSON array of objects, each holding a "url" key, e.g. [{"url":"..."}];
                // each url gets a GET with no callbacks.
                List<Dictionary<string, string>> lis = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(urls);
                foreach (Dictionary<string, string> item in lis)
                {
                    if (item == null || item.Count == 0)
                    {
                        continue;
                    }
                    
                    // A missing "url" key or malformed JSON throws, and the catch ends the loop,
                    // so later entries are not pinged.
                    string url = item["url"];
                    SingleTon<NetworkManager>.Instance.Get<string>(url, null, null);
                }
            }
            catch (Exception e)
            {
            }
        }

        public static void doRptPicksDetailClick(IBusinessRptData rptData)
        {
            BuinessDataItem buinessDataItem = createBusDataItem(rptData);
            BuinessPublicData publicData = createPublicData(rptData, BUS_RPT_TYPE_CLICK_DETAIL);
            doExecute(buinessDataItem, publicData);
            string thirdClickUrl = rptData.getThirdClickUrl();
            if (!string.IsNullOrEmpty(thirdClickUrl))
            {
                reportThirdClickTrack(thirdClickUrl);
            }
        }

        /// <summary>
        /// Download-success and install send only the main report, with no third-party ping.
        /// </summary>
        public static void doRptDownLoadSuccess(IBusinessRptData rptData)
        {
            BuinessDataItem bdi = createBusDataItem(rptData);
            BuinessPublicData bpd = createPublicData(rptData, BUS_RPT_TYPE_DOWNLOAD_SUCCESS);
            doExecute(bdi, bpd);
        }

        public static void doRptInstall(IBusinessRptData rptData)
        {
            BuinessDataItem bdi = createBusDataItem(rptData);
            BuinessPublicData bpd = createPublicData(rptData, BUS_RPT_TYPE_INSTALL);
            doExecute(bdi, bpd);
        }

        public static void doRptPicksClickJumpToDetail(IBusinessRptData rptData)
        {
            BuinessDataItem buinessDataItem = createBusDataItem(rptData);
            BuinessPublicData publicData = createPublicData(rptData, BUS_RPT_TYPE_CLICK_JUMP_TO_DETAIL);
            doExecute(buinessDataItem, publicData);
        }
    }
}
