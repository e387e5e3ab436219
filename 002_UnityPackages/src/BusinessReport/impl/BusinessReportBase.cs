/*
 * Shared steps for every report kind, which subclasses call in order. createBusDataItem turns
 * rptData into one item, createPublicData picks the header factory for a report type code, and
 * doExecute sends both through a new BuinessDataReporter. A code with no case yields a null
 * header, which DoReport then ignores.
 */
using System;
using BuinessReport.report;
using BusinessReport.bean;
using DefaultNamespace;

namespace BusinessReport.impl
{
    public class BusinessReportBase
    {
        /// <summary>
        /// Codes passed to createPublicData to choose the header. BUS_RPT_TYPE_COMMON has no case
        /// there, so it produces a null header and no request.
        /// </summary>
        protected const int BUS_RPT_TYPE_SHOW = 1;
        protected const int BUS_RPT_TYPE_CLICK = 2;
        protected const int BUS_RPT_TYPE_SHOW_DETAIL = 3;
        protected const int BUS_RPT_TYPE_CLICK_DETAIL = 4;
        protected const int BUS_RPT_TYPE_DOWNLOAD_SUCCESS = 5;
        protected const int BUS_RPT_TYPE_INSTALL = 6;
        protected const int BUS_RPT_TYPE_CLICK_JUMP_TO_DETAIL = 7;
        protected const int BUS_RPT_TYPE_VIEW_PAGE_SHOW = 8;
        protected const int BUS_RPT_TYPE_COMMON = 9;
        protected const int BUS_RPT_TYPE_VAST_PARSE_START = 10;
        protected const int BUS_RPT_TYPE_VAST_PARSE_END = 11;

        protected static BuinessDataItem createBusDataItem(IBusinessRptData rptData)
        {
            string desString = rptData.getAdDes();
            string pkg = rptData.getRptPkgName();
            int sugtype = rptData.getRptSugType();
            int rsType = rptData.getRptResType();
            // A seq of -1 is never above zero, so toReportString leaves the seq field out of every
            // item built here.
            int seq = -1;
            return new BuinessDataItem(pkg, sugtype, rsType, desString)
            {
                mSeq = seq
            };
        }

        /// <summary>
        /// A fresh reporter per call, so separate reports share no stored header or items.
        /// </summary>
        protected static void doExecute(BuinessDataItem buinessDataItem,BuinessPublicData publicData)
        {
            BuinessDataReporter reporter = new BuinessDataReporter();
            reporter.setData(buinessDataItem, publicData);
            reporter.DoReport();
        }

        /// <summary>
        /// Most cases chain rf and the request version onto the factory result. Install and
        /// download-success pass rf into the factory instead and also carry the shop-card flag.
        /// </summary>
        protected static BuinessPublicData createPublicData(IBusinessRptData rptData,int rptType)
        {
            string posIdString = rptData.getPosId();
            string rfString = rptData.getRptRf();
            int requestVersion = rptData.getRequestVersion();
            //20220202 support miuishop rp data;
            bool isMiuiShop = BusinessReportBase.isMiuiShop(rptData);

            BuinessPublicData buinessPublicData = null;
            switch (rptType)
            {
                case BUS_RPT_TYPE_SHOW:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_VIEW(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_SHOW_DETAIL:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_DETAIL_VIEW(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_CLICK:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_CLICK(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_CLICK_DETAIL:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_DETAIL_CLICK(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_INSTALL:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_INSTALL(rptData, rfString).requestVer(requestVersion).isMiuiShop(isMiuiShop);
                    break;
                case BUS_RPT_TYPE_DOWNLOAD_SUCCESS:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_SUCCESS(rptData, rfString).requestVer(requestVersion).isMiuiShop(isMiuiShop);
                    break;
                case BUS_RPT_TYPE_CLICK_JUMP_TO_DETAIL:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_CLICK_TO_DETAIL(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                // View-page show uses the same factory as a plain show; only the type code that
                // selected it differs.
                case BUS_RPT_TYPE_VIEW_PAGE_SHOW:
                    buinessPublicData = BuinessPublicData.CREATE_MARKET_VIEW(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_VAST_PARSE_START:
                    buinessPublicData = BuinessPublicData.CREATE_VAST_PARSE_START(rptData).rf(rfString).requestVer(requestVersion);
                    break;
                case BUS_RPT_TYPE_VAST_PARSE_END:
                    buinessPublicData = BuinessPublicData.CREATE_VAST_PARSE_END(rptData).rf(rfString).requestVer(requestVersion);
                    break;
            }

            // Applied only when a case matched; an unmatched code returns null untouched.
            if (buinessPublicData != null)
            {
                BuinessPublicData.setReportParam(buinessPublicData, null);
            }
            return buinessPublicData;
        }

        #region MIUI embedded miuishop card
        /// <summary>
        /// Returns true only when the common value under IS_MIUI_SHOP_CARD is a boxed bool true. A
        /// missing value stays false, and a value of another type fails the cast, which is caught,
        /// so that also gives false.
        /// </summary>
        private static bool isMiuiShop(IBusinessRptData rptData)
        {
            bool isMiuiShop = false;
            object isMiuiShopObj = rptData.getCommon(BusinessRptDataConst.IS_MIUI_SHOP_CARD);
            try
            {
                if (isMiuiShopObj != null)
                {
                    isMiuiShop = (bool)isMiuiShopObj;
                }
            }
            catch (Exception e)
            {

            }
            return isMiuiShop;
        }
        #endregion
    }
}
