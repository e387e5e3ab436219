/*
 * An analytics record for the memory list screen, written to table "mate_memories_list". It
 * carries the action, the memory Id and the collected count, and ReportAll logs these values and
 * then reports a single record.
 */
using Plugins.Platform.Wrapper;

namespace Memory.report
{
    public class mate_memories_list : Infoc
    {
        /// <summary>
        /// These constants are the values for the action field: show, click and back.
        /// </summary>
        public const byte action_show = 1;

        public const byte action_click = 2;

        public const byte action_back = 3;
        
        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_memories_list";
        }

        public mate_memories_list action(byte action)
        {
            base.set("action", action);
            // Each setter returns this, so calls can be chained before report().
            return this;
        }

        public mate_memories_list memories_id(long memories_id)
        {
            base.set("memories_id", memories_id);
            return this;
        }

        public mate_memories_list memories_num(int memories_num)
        {
            base.set("memories_num", memories_num);
            return this;
        }

        public static void ReportAll(byte action, long memoryId, int countCollected)
        {
            KLog.Debug($"mate_memories_list:: " +
                      $"{"action"}:{action}, " +
                      $"{"memoryId"}:{memoryId}, " +
                      $"{"countCollected"}:{countCollected}");
            // countCollected is sent as memories_num.
            new mate_memories_list()
                .action(action)
                .memories_id(memoryId)
                .memories_num(countCollected)
                .report();
        }
    }
}
