/*
 * Implements IBusinessReporter by rejecting null input and passing the data to static methods.
 * Shows, detail shows, view-page shows and common reports go to BusinessReportShow. Clicks,
 * downloads and installs go to BusinessReportClick. The class holds no state.
 */
using System.Collections.Generic;
using DefaultNamespace;

namespace BusinessReport.impl
{
    public class BusinessReporterImp: IBusinessReporter
    {
        public void reportShow(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportShow.doRptShow(rptData);
        }

        public void reportClick(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportClick.doRptClick(rptData);
        }

        /// <summary>
        /// Only null is rejected here; an empty list returns inside doBatchRptShow.
        /// </summary>
        public void batchReportShow(List<IBusinessRptData> rptDataList)
        {
            if (rptDataList == null)
            {
                return;
            }
            BusinessReportShow.doBatchRptShow(rptDataList);
        }

        public void reportPicksDetailShow(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }

            BusinessReportShow.doRptPicksDetailShow(rptData);
        }

        public void reportPicksDetailClick(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportClick.doRptPicksDetailClick(rptData);
        }

        public void reportDownLoadSuccess(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportClick.doRptDownLoadSuccess(rptData);
        }

        public void reportInstall(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportClick.doRptInstall(rptData);
        }

        public void reportPicksClickJumpToDetail(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }
            BusinessReportClick.doRptPicksClickJumpToDetail(rptData);
        }

        public void reportViewPageShow(IBusinessRptData rptData)
        {
            if (rptData == null)
            {
                return;
            }

            BusinessReportShow.doRptViewPageShow(rptData);
        }

        /// <summary>
        /// action and mid pass through unchanged; they build the common header and decide which
        /// tracking links are pinged.
        /// </summary>
        public void reportCommon(IBusinessRptData rptData, int action, int mid)
        {
            if (rptData == null)
            {
                return;
            }

            BusinessReportShow.reportCommon(rptData, action, mid);
        }

        /// <summary>
        /// Empty lists are handled downstream, as in batchReportShow.
        /// </summary>
        public void batchReportCommon(List<IBusinessRptData> rptDataList, int action, int mid)
        {
            if (rptDataList == null)
            {
                return;
            }

            BusinessReportShow.doBatchReportCommon(rptDataList, action, mid);
        }
    }
}
