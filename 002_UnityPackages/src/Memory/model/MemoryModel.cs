/*
 * Reads memories and chips from their DAOs and answers two questions: which chips each memory has,
 * and which chip to award next. CollectAChip walks memories by ascending Id and picks the lowest
 * free position of the first incomplete one. CollectChip then inserts that chip after checking the
 * bounds and that the chip is not already stored.
 */
using System.Collections.Generic;
using Common.Application.DB;
using Common.Application.DB.Dao;
using Common.System.Base.Data.DB.DB;
using Memory.entity;

namespace Memory.model
{
    public class MemoryModel
    {
        #region 静态表数据部分

        /// <summary>
        /// 获取所有的回忆数据
        /// </summary>
        /// <returns></returns>
        private List<Memory.entity.Memory> GetAllMemories()
        {
            // Returns null when the DAO is not available.
            return CoreDB.get().GetDao<MemoryDao>()?.GetAllData();
        }

        /// <summary>
        /// 获取所有碎片数据
        /// </summary>
        /// <returns></returns>
        private List<Chip> GetAllChips()
        {
            return CoreDB.get().GetDao<ChipDao>()?.GetAllData();
        }

        #endregion


        /// <summary>
        /// 获取所有回忆剧情和对应碎片的信息
        /// </summary>
        /// <returns>字典</returns>
        public Dictionary<long, MemoryChip> GetMemoryWithChipInfos()
        {
            var dictionary = new Dictionary<long, MemoryChip>();
            List<Memory.entity.Memory> memoryList = GetAllMemories();
            if (memoryList != null && memoryList.Count > 0)
            {
                for (int i = 0, size = memoryList.Count; i < size; i++)
                {
                    // Entries are keyed by memory Id, which chips reference as GroupId.
                    long key = memoryList[i].Id;
                    var value = new MemoryChip(memoryList[i], new List<Chip>());
                    // Dictionary.Add throws if two memories share an Id.
                    dictionary.Add(key, value);
                }
            }


            var chipList = GetAllChips();
            // With no memories, every chip would be unmatched, so the loop is skipped.
            if (dictionary.Count > 0 && chipList != null && chipList.Count > 0)
            {
                foreach (var chip in chipList)
                {
                    if (chip != null)
                    {
                        long groupId = chip.GroupId;
                        if (dictionary.ContainsKey(groupId) && dictionary.TryGetValue(groupId, out var value))
                        {
                            // Chips for unknown groups, or with Pos outside 0 to AmountChips - 1,
                            // are dropped; for example, Pos 4 is dropped for a memory with 4
                            // chips.
                            if (chip.Pos >= 0 && chip.Pos < value.Memory.AmountChips)
                            {
                                value.AddChip(chip);
                            }
                        }
                    }
                }
            }


            return dictionary;
        }


        /// <summary>
        /// 收集碎片
        /// </summary>
        private bool CollectChip(long memoryId, int pos)
        {
            var memoryDao = CoreDB.get().GetDao<MemoryDao>();
            var memory = memoryDao.GetItem("_id", memoryId);
            // Rejects unknown Ids, memories without chips, and pos at or above AmountChips.
            // CollectAChip only passes positions from 0 upward.
            if (memory == null || memory.AmountChips <= 0 || pos >= memory.AmountChips)
            {
                KLog.Debug("memory id or pos is illegal!!!");
                return false;
            }

            var dao = CoreDB.get().GetDao<ChipDao>();
            var pairs = new List<ConditionPair>();
            // Both values are passed to the condition as strings built from the numbers.
            pairs.Add(new ConditionPair("_pos", pos + "", Condition.EQUAL_TO));
            pairs.Add(new ConditionPair("_groupId", memoryId + "", Condition.EQUAL_TO));
            var isExist = dao.Exist(pairs); // 是否碎片已经回忆了
            // Returns false when the chip is already stored, so no chip is inserted twice. It
            // returns true only when Insert reports a positive result.
            return !isExist && dao.Insert(new Chip(pos, memoryId)) > 0;
        }

        /// <summary>
        /// 收集碎片
        /// </summary>
        public bool CollectAChip()
        {
            var memories = GetAllMemories();
            if (memories == null || memories.Count <= 0)
            {
                KLog.Debug("MemoryModel#CollectAChip: 没有回忆剧情");
                return false;
            }

            // Sorting by ascending Id makes chips fill the lowest-Id memory first.
            memories.Sort((m1, m2) => (int)(m1.Id - m2.Id));

            // 收集
            var chips = GetAllChips();
            // Maps group Id to position to chip, for quick lookup of which positions are taken.
            var groupChips = new Dictionary<long, Dictionary<int, Chip>>();
            foreach (var chip in chips)
            {
                if (chip != null && chip.GroupId >= 0 && chip.Pos >= 0)
                {
                    if (!groupChips.TryGetValue(chip.GroupId, out var indexChips))
                    {
                        indexChips = new Dictionary<int, Chip>();
                        indexChips.Add(chip.Pos, chip);
                        groupChips.Add(chip.GroupId, indexChips);
                    }
                    else
                    {
                        // Relies on each (group, pos) pair being stored once, which CollectChip
                        // ensures; a repeated pair would make Add throw.
                        indexChips.Add(chip.Pos, chip);
                    }
                }
            }

            long resultMemoryId = 0;
            int resultIndex = -1;
            foreach (var memory in memories)
            {
                resultMemoryId = memory.Id;
                if (!groupChips.TryGetValue(memory.Id, out var indexChips))
                {
                    indexChips = new Dictionary<int, Chip>();
                }

                // For example, with AmountChips 4 and chips at 0, 1 and 3, resultIndex becomes 2;
                // a memory with no chips gives 0.
                for (int j = 0; j < memory.AmountChips; j++)
                {
                    if (!indexChips.TryGetValue(j, out var indexChip))
                    {
                        resultIndex = j;
                        break;
                    }
                }

                // Stops at the first memory with a free position; otherwise the loop moves on to
                // the next Id.
                if (resultIndex >= 0)
                {
                    break;
                }
            }

            // If every memory is complete, resultIndex stays -1 and nothing is collected.
            return resultIndex >= 0 && CollectChip(resultMemoryId, resultIndex);
        }
    }
}
