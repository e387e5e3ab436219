/*
 * Lazily created singleton holding three integer tables read from text resources, one value per
 * line: the memory threshold for each fill count, the fill count for each level, and the fill
 * counts that grant a memory fragment. Lines that don't parse become 0, including the empty entry
 * produced by a trailing newline. Lookups that depend on progress read the stored fill count and
 * level through PrefsUtils.
 */
using System;
using System.Linq;
using Common.System.Base.Data;
using UnityEngine;

namespace Numerical
{
    public class NumericalConfig
    {
        private static NumericalConfig _Instance;

        private readonly int[] _memoryFullValue;
        private readonly int[] _levelFullTimes;
        private readonly int[] _memoryFragment;

        private NumericalConfig()
        {
            // All three assets must exist under a Resources folder; otherwise Resources.Load
            // yields null and the .text read throws.
            var valueStr = Resources.Load<TextAsset>("Text/memory_config").text.Split('\n');
            _memoryFullValue = new int[valueStr.Length];
            for (var i = 0; i < valueStr.Length; i++)
            {
                if (int.TryParse(valueStr[i].Trim(), out var value))
                {
                    _memoryFullValue[i] = value;
                }
                else
                {
                    _memoryFullValue[i] = 0;
                }
            }

            var fullTimesStr = Resources.Load<TextAsset>("Text/level_config").text.Split('\n');
            _levelFullTimes = new int[fullTimesStr.Length];
            for (var i = 0; i < fullTimesStr.Length; i++)
            {
                if (int.TryParse(fullTimesStr[i].Trim(), out var value))
                {
                    _levelFullTimes[i] = value;
                }
                else
                {
                    _levelFullTimes[i] = 0;
                }
            }
            
            var fragmentStr = Resources.Load<TextAsset>("Text/memory_fragment_config").text.Split('\n');
            _memoryFragment = new int[fragmentStr.Length];
            for (var i = 0; i < fragmentStr.Length; i++)
            {
                if (int.TryParse(fragmentStr[i].Trim(), out var value))
                {
                    _memoryFragment[i] = value;
                }
                else
                {
                    _memoryFragment[i] = 0;
                }
            }
        }

        public static NumericalConfig GetInstance()
        {
            // The tables are loaded on the first call and reused afterwards.
            return _Instance ??= new NumericalConfig();
        }

        /// <summary>
        /// 获取回忆度阈值
        /// </summary>
        /// <param name="memoryFullTimes"></param>
        /// <returns></returns>
        public int GetMemoryThreshold(int memoryFullTimes)
        {
            if (memoryFullTimes - 1 >= _memoryFullValue.Length)
            {
                return 0;
            }
            // Fill count n reads line n, so n = 1 gives the first threshold; n must be at least 1,
            // and counts past the table give 0.
            return _memoryFullValue[memoryFullTimes - 1];
        }

        public int GetCurrentLevelMaxFullTimes(int level)
        {
            // A negative level yields int.MaxValue, a target that no fill count can reach.
            if (level < 0)
            {
                return Int32.MaxValue;
            }
            if (level >= _levelFullTimes.Length)
            {
                return 0;
            }
            // Levels index from 0, so level 0 reads the first line of level_config.
            return _levelFullTimes[level];
        }

        public int GetNumOfRewardMemFrag()
        {
            var fullTimes = PrefsUtils.GetMemoryFullTimes();
            // One fragment is granted when the current fill count appears anywhere in the table;
            // since bad lines are stored as 0, a count of 0 also matches if any line failed to
            // parse.
            if (_memoryFragment.Contains(fullTimes))
            {
                return 1;
            }
            return 0;
        }

        public bool IsBaoLevelUpgrade()
        {
            var fullTimes = PrefsUtils.GetMemoryFullTimes();
            var currentLevel = PrefsUtils.GetLevel();
            // Stored level L reads entry L-1, so level 1 is compared with the first line; level 0
            // gives int.MaxValue and never matches.
            var levelMaxFullTimes = GetCurrentLevelMaxFullTimes(currentLevel - 1);
            if (fullTimes == levelMaxFullTimes)
            {
                return true;
            }
            return false;
        }
    }
}
