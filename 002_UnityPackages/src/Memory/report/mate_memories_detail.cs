/*
 * An analytics record for the memory detail screen, written to table "mate_memories_detail".
 * Fluent setters fill the action, memory Id and first-view flag on an Infoc record. ReportAll logs
 * these values and sends a single record.
 */
using Plugins.Platform.Wrapper;

namespace Memory.report
{
    public class mate_memories_detail: Infoc
    {
        /// <summary>
        /// is_first is sent as 1 or 2 rather than as a bool.
        /// </summary>
        private const byte IS_FIRST = 1;
        private const byte IS_NOT_FIRST = 2;

        /// <summary>
        /// These constants are the values for the action field, from show through back.
        /// </summary>
        public const byte action_show = 1;

        public const byte action_to_pause = 2;

        public const byte action_to_play = 3;

        public const byte action_to_up = 4;

        public const byte action_to_down = 5;

        public const byte action_back = 6;

        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_memories_detail";
        }

        public mate_memories_detail action(byte action)
        {
            // Each setter returns this, so calls can be chained before report().
            base.set("action", action);
            return this;
        }

        public mate_memories_detail memories_id(long memories_id)
        {
            base.set("memories_id", memories_id);
            return this;
        }

        public mate_memories_detail is_first(byte is_first)
        {
            base.set("is_first", is_first);
            return this;
        }

        public static void ReportAll(byte action, long memoryId, bool isFirst)
        {
            KLog.Debug(
                "mate_memories_detail::" + 
                $"{"action"}:{action}, " +
                $"{"memoryId"}:{memoryId}, " +
                $"{"isFirst"}:{isFirst}"
            );
            // true maps to IS_FIRST and false maps to IS_NOT_FIRST.
            new mate_memories_detail()
                .action(action)
                .memories_id(memoryId)
                .is_first(isFirst ? IS_FIRST : IS_NOT_FIRST)
                .report();
        }
    }
}
