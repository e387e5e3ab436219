/*
 * Sends impression-type reports: single shows, detail shows, view-page shows, common reports with
 * a caller-given action, and batches that put many items under one header in a single post. After
 * each report is queued, any third-party tracking JSON on the data is parsed. Every listed url
 * then gets a plain GET through NetworkManager. Impression and click tracking share one parser,
 * reportThirdTrack.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessReport.bean;
using BuinessReport.report;
using DefaultNamespace;
using Newtonsoft.Json;
using Shield.Log;
using UnityPackages.Business.CmNetwork;

namespace BusinessReport.impl
{
    public class BusinessReportShow: BusinessReportBase
    {
        public static  void doRptShow(IBusinessRptData rptData)
        {
            BuinessDataItem bdi = createBusDataItem(rptData);
            BuinessPublicData bpd = createPublicData(rptData, BUS_RPT_TYPE_SHOW); 
            doExecute(bdi, bpd);
            string thirdImpressUrl = rptData.getThirdImpUrl();
            if (!string.IsNullOrEmpty(thirdImpressUrl))
            {
                reportThirdImpressTrack(thirdImpressUrl);
            }
        }

        public static void doRptPicksDetailShow(IBusinessRptData rptData)
        {
            BuinessDataItem buinessDataItem = createBusDataItem(rptData);
            BuinessPublicData publicData = createPublicData(rptData, BUS_RPT_TYPE_SHOW_DETAIL);
            doExecute(buinessDataItem, publicData);
            string thirdImpressUrl = rptData.getThirdImpUrl();
            if (!string.IsNullOrEmpty(thirdImpressUrl))
            {
                reportThirdImpressTrack(thirdImpressUrl);
            }
        }

        public static void doRptViewPageShow(IBusinessRptData rptData)
        {
            BuinessDataItem item = createBusDataItem(rptData);
            BuinessPublicData bpd = createPublicData(rptData, BUS_RPT_TYPE_VIEW_PAGE_SHOW);
            // Built directly instead of through doExecute so the view-pager flag can be set before
            // sending.
            BuinessDataReporter reporter = new BuinessDataReporter();
            reporter.setIsViewPagerRp(true);
            reporter.setData(item, bpd);
            reporter.DoReport();
        }
        
        public static void reportCommon(IBusinessRptData rptData, int action, int mid)
        {
            BuinessDataItem bdi = createBusDataItem(rptData);
            string posIdString = rptData.getPosId();
            string rfString = rptData.getRptRf();
            int requestVersion = rptData.getRequestVersion();
            // The header comes from CREATE with the caller's action and mid, not from the
            // type-code switch in the base class.
            BuinessPublicData bpd = BuinessPublicData.CREATE(rptData, action, mid).rf(rfString).requestVer(requestVersion);
            doExecute(bdi, bpd);
            
            // Action 50 or 51 pings impression links, and 60, 61 or 71 ping click links; other
            // actions ping nothing. A null link string returns early inside reportThirdTrack.
            switch (action)
            {
                // 20210113 Upload ThirdDsp Url
                case BuinessPublicData.AC_VIEW:
                case BuinessPublicData.AC_DETAIL_VIEW:
                    string thirdImpressUrl = rptData.getThirdImpUrl();
                    reportThirdImpressTrack(thirdImpressUrl);
                    break;
                case BuinessPublicData.AC_CLICK:
                case BuinessPublicData.DETAIL_CLICK:
                case BuinessPublicData.AC_DETAIL_CLICK:
                    string thirdClickUrl = rptData.getThirdClickUrl();
                    reportThirdClickTrack(thirdClickUrl);
                    break;
            }

        }

        public static void doBatchRptShow(List<IBusinessRptData> rptDataList)
        {
            if (rptDataList == null || !rptDataList.Any())
            {
                return;
            }

            // The header is taken from the first element only, so later elements contribute just
            // their own pkg, sug, res and des items.
            BuinessPublicData bpd = createPublicData(rptDataList[0], BUS_RPT_TYPE_SHOW);
            
            List<BuinessDataItem> reportDataItems = new List<BuinessDataItem>();
            
            foreach (IBusinessRptData item in rptDataList)
            {
                BuinessDataItem busDataItem = createBusDataItem(item);
                if (busDataItem != null)
                {
                    reportDataItems.Add(busDataItem);
                }
                string thirdImpressUrl = item.getThirdImpUrl();
                if (!string.IsNullOrEmpty(thirdImpressUrl))
                {
                    // Pings fire per element inside the loop, before the combined report is
                    // posted.
                    reportThirdImpressTrack(thirdImpressUrl);
                }
               
            }

            BuinessDataReporter reporter = new BuinessDataReporter();
            reporter.setData(reportDataItems, bpd);
            reporter.DoReport();
        }
        
        public static void doBatchReportCommon(List<IBusinessRptData> rptDataList, int action, int mid)
        {
            if (rptDataList == null || !rptDataList.Any())
            {
                return;
            }

            // As in doBatchRptShow, the first element supplies the whole header.
            IBusinessRptData rptData0 = rptDataList[0];
          
            string posIdString = rptData0.getPosId();
            string rfString = rptData0.getRptRf();
            int requestVersion = rptData0.getRequestVersion();
            BuinessPublicData bpd = BuinessPublicData.CREATE(rptData0, action, mid).rf(rfString).requestVer(requestVersion);

          
            List<BuinessDataItem> reportDataItems = new List<BuinessDataItem>();
            
            foreach (IBusinessRptData item in rptDataList)
            {
                BuinessDataItem busDataItem = createBusDataItem(item);
                if (busDataItem != null)
                {
                    reportDataItems.Add(busDataItem);
                }
                // 20210113 Upload ThirdDsp Url
                string thirdImpressUrl = item.getThirdImpUrl();
                // Only impression links are pinged here, whatever the action, unlike the action
                // switch in reportCommon.
                if (!string.IsNullOrEmpty(thirdImpressUrl))
                {
                    reportThirdImpressTrack(thirdImpressUrl);
                }
            }

            BuinessDataReporter reporter = new BuinessDataReporter();
            reporter.setData(reportDataItems, bpd);
            reporter.DoReport();
            
        }
        
        private static void reportThirdImpressTrack(string urls)
        {
            reportThirdTrack(urls);
        }
        
        /// <summary>
        /// Returns on null, empty or the text "null"; otherwise it parses a JSON array of objects
        /// with a "url" key and GETs each url. Null or empty objects are skipped. Malformed JSON or
        /// a missing key throws into the catch, ending the loop early.
        /// </summary>
        private static void reportThirdTrack(string urls)
        {
            if (string.IsNullOrEmpty(urls) || "null".Equals(urls))
            {
                return ;
            }
            
            try
            {
                List<Dictionary<string, string>> lis = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(urls);
                foreach (Dictionary<string, string> item in lis)
                {
                    if (item == null || item.Count == 0)
                    {
                        continue;
                    }
                    
                    string url = item["url"];
                    SingleTon<NetworkManager>.Instance.Get<string>(url, null, null);
                }
            }
            catch (System.Exception e)
            {
            }
        }
        
        private static void reportThirdClickTrack(string urls)
        {
            reportThirdTrack(urls);
        }
    }
}
