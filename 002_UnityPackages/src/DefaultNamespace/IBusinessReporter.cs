/*
 * Sends the report kinds that BuinessPublicData builds, with one method per event taking an
 * IBusinessRptData: show, click, detail page show and click, download success, install, click
 * through to detail, and page show. reportCommon takes an action and mid chosen by the caller, and
 * the batch methods take a list instead.
 */
using System.Collections.Generic;
using BusinessReport.impl;

namespace DefaultNamespace {
    public interface IBusinessReporter {
        void reportShow(IBusinessRptData rptData);
        void reportClick(IBusinessRptData rptData);
        void reportPicksDetailShow(IBusinessRptData rptData);
        void reportPicksDetailClick(IBusinessRptData rptData);
        void reportDownLoadSuccess(IBusinessRptData rptData);
        void reportInstall(IBusinessRptData rptData);
        void reportPicksClickJumpToDetail(IBusinessRptData rptData);
        void reportViewPageShow(IBusinessRptData rptData);
        void reportCommon(BusinessReport.impl.IBusinessRptData rptData, int action, int mid);
        void batchReportShow(List<IBusinessRptData> rptDataList);
        void batchReportCommon(List<IBusinessRptData> rptDataList, int action, int mid);
    }
}
