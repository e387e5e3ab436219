/*
 * Pairs one memory with its chips. The constructor copies the given list into its own, so later
 * changes to the caller's list do not show here.
 */
using System.Collections.Generic;

namespace Memory.entity
{
    /// <summary>
    /// 回忆剧情和对应碎片的信息
    /// </summary>
    public class MemoryChip
    {
        /// <summary>
        /// 回忆
        /// </summary>
        private Memory _memory;

        /// <summary>
        /// 当前回忆收集的碎片
        /// </summary>
        private List<Chip> _chips = new List<Chip>();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="memory"></param>
        /// <param name="chips"></param>
        public MemoryChip(Memory memory, List<Chip> chips)
        {
            _memory = memory;
            _chips.Clear();
            _chips.AddRange(chips);
        }


        /// <summary>
        /// 添加碎片
        /// </summary>
        /// <param name="chip"></param>
        public void AddChip(Chip chip)
        {
            // Chips can be set to null through the property; AddChip then starts a new list.
            if (_chips == null)
            {
                _chips = new List<Chip>();
            }

            _chips.Add(chip);
        }

        public Memory Memory
        {
            get { return _memory; }
            set { _memory = value; }
        }

        public List<Chip> Chips
        {
            get { return _chips; }
            set { _chips = value; }
        }
    }
}
