/*
 * A serializable record of one collected chip: its position slot and the Id of the memory it
 * belongs to. MemoryModel keeps Pos within 0 to that memory's AmountChips - 1.
 */
using System;
using Common.System.Base.Data.DB.Wrapper;

namespace Memory.entity
{
    /// <summary>
    /// 碎片
    /// </summary>
    [Serializable]
    public class Chip : Bean
    {
        private int _pos;
        private long _groupId;

        public Chip()
        {
        }

        public Chip(int pos, long groupId)
        {
            _pos = pos;
            _groupId = groupId;
        }

        public int Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        public long GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }


        public override string ToString() {
            // Field names are printed as literals, for example "_pos: 2, _groupId: 7".
            return $"{"_pos"}: {_pos}," +
                   $" {"_groupId"}: {_groupId}";
        }
    }
}
