/*
 * Report for the doubled-coin upgrade dialog, sent to table mate_double_coin with one action code;
 * UpgradeAdDialog reports the dialog show, each button click and both kinds of successful claim.
 */
using Plugins.Platform.Wrapper;


namespace Business.Report
{
    public class mate_double_coin : Infoc
    {
        public const int ActionUpGradeDialogShow = 1; //升级时弹出查看广告的对话框的时候

        public const int ActionClickGetDirect = 2; //点击直接领取按钮的时候
        public const int ActionClickDoubleGet = 3; //点击翻倍领取按钮的时候

        /// <summary>
        /// Success codes start at 101 to keep them apart from the click codes.
        /// </summary>
        public const int ActionGetDirectSuccess = 101; //直接领取奖励领取成功的时候
        public const int ActionDoubleGetSuccess = 102; //双倍领取奖励领取成功的时候


        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_double_coin";
        }

        public mate_double_coin setAction(int action)
        {
            set("action", action);
            return this;
        }
    }
}
