/*
 * Toolbox page report: DoReport sends one row with an action code from 1 to 5, as listed above, to
 * table mate_cn_toolbox.
 */
using Plugins.Platform.Wrapper;


/// <summary>
///  工具箱页面曝光和点击事件 mate_cn_toolbox
/// </summary>
namespace Business.Report
{
    public class mate_cn_toolbox : Infoc
    {
        public const byte ACTION_SHOW = 1; //页面显示
        public const byte ACTION_BACK = 2; //页面隐藏
        public const byte ACTION_CLICK_CLOTHES = 3; // 点击换装按钮
        public const byte ACTION_CLICK_CLOCK = 4; //  点击计时/闹钟按钮
        public const byte ACTION_CLICK_SETTINGS = 5; //  点击设置按钮

        /// <summary>
        /// 动作 {ACTION_SHOW,ACTION_BACK,ACTION_CLICK_CLOTHES,ACTION_CLICK_CLOCK,ACTION_CLICK_SETTINGS,}
        /// </summary>
        private mate_cn_toolbox action(byte action)
        {
            set("action", action);
            return this;
        }

        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_cn_toolbox";
        }

        /// <summary>
        /// Each call builds a new instance, so no field carries over from an earlier report.
        /// </summary>
        public static void DoReport(byte action)
        {
            new mate_cn_toolbox().action(action).report();
        }
    }
}
