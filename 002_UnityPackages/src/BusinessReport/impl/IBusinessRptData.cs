/*
 * Contract for the per-ad report data that BuinessPublicData.CREATE reads (pos id, fbpos and the
 * click-reported flag) and that IBusinessReporter methods accept. Each value has a set and get
 * pair. clear resets the values, and setCommon and getCommon store extra keyed values for later
 * reports.
 */
namespace BusinessReport.impl {
    public interface IBusinessRptData {
        void clear();
        void setPosId(string posId);
        string getPosId();
        void setAdDes(string des);
        string getAdDes();
        void setRptPkgName(string rptPkgName);
        string getRptPkgName();
        void setRptRf(string rptRf);
        string getRptRf();
        void setRptSugType(int rptSugType);
        int getRptSugType();
        void setRptResType(int rptResType);
        int getRptResType();
        void setThirdImpUrl(string url);
        string getThirdImpUrl();
        void setThirdClickUrl(string url);
        string getThirdClickUrl();
        void setRequestVersion(int requestVersion);
        int getRequestVersion();
        void setNeedShowRpt(bool isNeedShowRpt);
        bool isNeedShowRpt();
        void setNeedClickRpt(bool isNeedClickRpt);
        bool isNeedClickRpt();
        void setFbpos(string fbpos);
        string getFbpos();
        void setClickReported(int clickReported);
        int isClickReported();
        void setCommon(string objKey, object objValue);
        object getCommon(string objKey);
    }
}
