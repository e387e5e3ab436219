/*
 * Singleton that changes experience, memory progress and level stored through PrefsUtils, and
 * notifies delegate subscribers. AddExperience writes the new experience and fires the experience
 * subscribers. The first of these, registered in the constructor, is HandleExpChanged: it adds the
 * same amount to the memory value and, when the next threshold is reached, raises the memory fill
 * count and possibly the level. Subscribers live in plain lists, so a delegate registered twice
 * runs twice, and each removal drops one copy.
 */
using System.Collections.Generic;
using Business.Report;
using Common.System.Base.Data;

namespace Numerical
{
    public class NumericalManager
    {
        public delegate void OnExpChanged(int diffExp);

        public delegate void OnLevelChanged(int level);

        public delegate void OnMemoryChanged(int memoryValue);

        public delegate void OnMemoryFull(int memoryLevel, int memoryValue);

        private static NumericalManager _Instance;
        private readonly List<OnExpChanged> _expSubscriber;

        private readonly List<OnLevelChanged> _levelSubscriber;
        private readonly List<OnMemoryChanged> _memoryChangeSubscriber;

        private readonly List<OnMemoryFull> _memoryFullSubscriber;

        private NumericalManager()
        {
            _expSubscriber = new List<OnExpChanged>();
            _memoryChangeSubscriber = new List<OnMemoryChanged>();
            _levelSubscriber = new List<OnLevelChanged>();
            _memoryFullSubscriber = new List<OnMemoryFull>();
            // Registered first, so memory and level updates happen before any other experience
            // subscriber sees the change.
            RegisterExpSubscriber(HandleExpChanged);
        }

        public static NumericalManager GetInstance()
        {
            return _Instance ??= new NumericalManager();
        }

        public int GetExperience()
        {
            return PrefsUtils.GetExperienceValue();
        }

        public void AddExperience(int addValue)
        {
            // While the upgrading flag is set, additions are dropped without notifying anyone;
            // UpgradeMemory is what sets the flag.
            if (PrefsUtils.IsUpgrading())
            {
                KLog.Debug($"Experience: 升级中，不加经验");
                return;
            }

            if (addValue != 0)
            {
                KLog.Debug($"Experience: 增加经验值: {addValue}, 当前经验值: {PrefsUtils.GetExperienceValue() + addValue}");
            }

            // A value of 0 still writes and notifies, so HandleExpChanged runs with a zero change
            // and upgrades if memory already sits at its threshold.
            PrefsUtils.SetExperienceValue(PrefsUtils.GetExperienceValue() + addValue);
            notifyExpChanged(addValue);
        }

        public int GetMemoryFullTimes()
        {
            return PrefsUtils.GetMemoryFullTimes();
        }

        public int GetMemoryValue()
        {
            return PrefsUtils.GetMemoryValue();
        }

        public int GetLevel()
        {
            return PrefsUtils.GetLevel();
        }

        public void SetLevel(int level)
        {
            PrefsUtils.SetLevel(level);
        }

        public void RegisterExpSubscriber(OnExpChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _expSubscriber.Add(subscriber);
        }

        public void UnregisterExpSubscriber(OnExpChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _expSubscriber.Remove(subscriber);
        }

        public void RegisterMemoryChangeSubscriber(OnMemoryChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _memoryChangeSubscriber.Add(subscriber);
        }

        public void UnregisterMemoryChangeSubscriber(OnMemoryChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _memoryChangeSubscriber.Remove(subscriber);
        }

        public void RegisterMemoryFullSubscriber(OnMemoryFull subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _memoryFullSubscriber.Add(subscriber);
        }

        public void UnregisterMemoryFullSubscriber(OnMemoryFull subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _memoryFullSubscriber.Remove(subscriber);
        }

        public void RegisterLevelSubscriber(OnLevelChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _levelSubscriber.Add(subscriber);
        }

        public void UnregisterLevelSubscriber(OnLevelChanged subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            _levelSubscriber.Remove(subscriber);
        }

        private void notifyExpChanged(int diffValue)
        {
            // Callbacks must not register or unregister subscribers, because changing a List
            // during foreach throws InvalidOperationException.
            foreach (var subscriber in _expSubscriber)
            {
                subscriber.Invoke(diffValue);
            }
        }

        private void notifyMemoryFull()
        {
            // Called after the new fill count is stored, so subscribers get that count together
            // with a memory value equal to the threshold just reached.
            var full = GetMemoryFullTimes();
            var value = GetMemoryValue();

            foreach (var subscriber in _memoryFullSubscriber)
            {
                subscriber.Invoke(full, value);
            }
        }

        private void notifyMemoryValueChanged(int diffValue)
        {
            foreach (var subscriber in _memoryChangeSubscriber)
            {
                subscriber.Invoke(diffValue);
            }
        }

        private void notifyLevelUpgrade(int currentLevel)
        {
            foreach (var subscriber in _levelSubscriber)
            {
                subscriber.Invoke(currentLevel);
            }
        }

        private void HandleExpChanged(int diffExp)
        {
            var memoryFullTimes = GetMemoryFullTimes();
            var memoryValue = GetMemoryValue();
            var nextMemoryLevel = memoryFullTimes + 1;
            // The threshold is looked up for the fill being worked toward: with 0 fills so far,
            // fill 1's threshold, which is the first config line.
            var threshold = NumericalConfig.GetInstance().GetMemoryThreshold(nextMemoryLevel);

            //走到这一步，代表回忆度增加了
            if (memoryValue + diffExp >= threshold)
            {
                // Example with threshold 100, memory 80 and a gain of 30: memory is topped up by
                // 20 to exactly 100, and UpgradeMemory receives the 10 left over. Past the end of
                // memory_config the threshold is 0, so any non-negative total lands here, and
                // memory drops to 0.
                IncreaseMemory(memoryValue, threshold - memoryValue);
                UpgradeMemory(memoryFullTimes, memoryValue + diffExp - threshold);
            }
            else
            {
                // Below the threshold the whole change, which may be negative, is added.
                IncreaseMemory(memoryValue, diffExp);
            }
        }

        private void UpgradeMemory(int memoryFullTimes, int memoryValue)
        {
            // Set before anything else, so any AddExperience call made from the notifications
            // below is ignored.
            PrefsUtils.SetIsUpgrading(true);
            // Pre-increment: the new count is the one stored, reported and compared, so 0 becomes
            // 1.
            PrefsUtils.SetMemoryFullTimes(++memoryFullTimes);
            mate_cn_level_aii.DoReport(memoryFullTimes);
            KLog.Debug($"Experience: 回忆度累满, 当前经验值: {PrefsUtils.GetExperienceValue()}");
            notifyMemoryFull();

            var currentLevel = GetLevel();
            // Level L ends once the fill count reaches line L of level_config; with level 0 and a
            // first line of 3, the third fill raises the level to 1. Past the table the limit is
            // 0, so every fill raises the level.
            if (memoryFullTimes >= NumericalConfig.GetInstance().GetCurrentLevelMaxFullTimes(currentLevel))
            {
                IncreaseLevel(currentLevel);
            }
        }

        private void IncreaseMemory(int currentValue, int diffValue)
        {
            // The change is added to the passed current value rather than a re-read one, and
            // subscribers receive only the change.
            PrefsUtils.SetMemoryValue(diffValue + currentValue);
            notifyMemoryValueChanged(diffValue);
        }

        private void IncreaseLevel(int currentLevel)
        {
            // Pre-increment, so the new level is the one stored, reported and sent to subscribers.
            PrefsUtils.SetLevel(++currentLevel);
            mate_cn_level_bot.DoReport(currentLevel);
            notifyLevelUpgrade(currentLevel);
        }
    }
}
