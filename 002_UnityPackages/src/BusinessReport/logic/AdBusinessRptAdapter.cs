/*
 * Singleton entry point for third-party ad reports. It fills a BusinessReportData with the given
 * package, position id, fbpos and resource type, then hands it to a BusinessReporterImp, which
 * sends a show or click report.
 */
using BuinessReport.report;
using BusinessReport.bean;
using BusinessReport.impl;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.Networking;

namespace BusinessReport.logic
{
    public class AdBusinessRptAdapter: UnityPackages.Business.CmNetwork.SingleTon<AdBusinessRptAdapter>
    {
        private IBusinessReporter mbusRpt;


        public AdBusinessRptAdapter()
        {
            // One reporter per singleton instance, shared by both report calls.
            mbusRpt = new BusinessReporterImp();
        }
        public void reportThirdShow(string pkgName,string posId,string fbpos,int res)
        {
            IBusinessRptData rptData  = createThirdRptData(pkgName, posId, fbpos,res);
            mbusRpt.reportShow(rptData);
        }

        public void reportThirdClick(string pkgName, string posId, string fbpos, int res, int repeatClick)
        {
            IBusinessRptData rptData = createThirdRptData(pkgName, posId, fbpos, res);
            // The repeat-click value is stored on the data before the click report is built from
            // it.
            rptData.setClickReported(repeatClick);
            mbusRpt.reportClick(rptData);
        }

        private IBusinessRptData createThirdRptData(string pkgName,string posId,string fbpos,int res)
        {
            IBusinessRptData businessRsData = new BusinessReportData();
            businessRsData.setPosId(posId);
            businessRsData.setAdDes("");
            businessRsData.setRptPkgName(pkgName);
            businessRsData.setRptResType(res);
            // Fixed defaults: sug type -1, an empty description, and null rf and third-party URLs.
            // With those URLs null, the show and click paths find no tracking links and ping
            // nothing extra.
            businessRsData.setRptSugType(-1);
            businessRsData.setRptRf(null);
            businessRsData.setThirdImpUrl(null);
            businessRsData.setThirdClickUrl(null);
            businessRsData.setRequestVersion(BuinessDataReporter.PROTOCAL_VERSION);//当前版本
            businessRsData.setFbpos(fbpos);
            return businessRsData;
        }
    }
}
