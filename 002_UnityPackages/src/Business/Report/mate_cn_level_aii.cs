/*
 * Sends one row to table mate_cn_level_aii holding the given level under "level_aii"; DoReport is
 * the only public entry.
 */
using Plugins.Platform.Wrapper;

namespace Business.Report
{
    public class mate_cn_level_aii : Infoc
    {
        protected override void reset()
        {
            setForce(true);
        }

        private mate_cn_level_aii SetLevel(int level)
        {
            set("level_aii", level);
            return this;
        }

        protected override string getTableName()
        {
            return "mate_cn_level_aii";
        }

        public static void DoReport(int level)
        {
            new mate_cn_level_aii().SetLevel(level).report();
        }
    }
}
