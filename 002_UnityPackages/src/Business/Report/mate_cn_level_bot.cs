/*
 * Sends one row to table mate_cn_level_bot holding the given level under "level_bot"; DoReport is
 * the only public entry.
 */
using Plugins.Platform.Wrapper;

namespace Business.Report
{
    public class mate_cn_level_bot : Infoc
    {
        protected override void reset()
        {
            setForce(true);
        }

        private mate_cn_level_bot SetLevel(int level)
        {
            set("level_bot", level);
            return this;
        }

        protected override string getTableName()
        {
            return "mate_cn_level_bot";
        }

        public static void DoReport(int level)
        {
            new mate_cn_level_bot().SetLevel(level).report();
        }
    }
}
