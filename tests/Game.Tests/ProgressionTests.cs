/*
 * Checks progression read from the numerical tables and stored through PrefsUtils in a fresh game.
 * NumericalConfig gives the memory threshold per level, the number of full memories allowed per
 * level, the fragment reward and whether a level-up is due. NumericalManager adds experience,
 * fills memory up to the threshold, then raises the full count and the level. It tells its
 * subscribers, and it reports level-ups to infoc.log.
 */
using System.IO;
using System.Reflection;
using Common.System.Base.Data;
using Numerical;
using Xunit;

namespace Game.Tests
{
    public class ProgressionTests : FreshGame
    {
        [Fact]
        public void TablesGiveThresholdsLevelMaxAndFragments()
        {
            var config = NumericalConfig.GetInstance();
            // Level 1 needs 600 and level 2 needs 900; level 26 lies past the table and gives 0.
            Assert.Equal((600, 900, 7800, 0), (config.GetMemoryThreshold(1), config.GetMemoryThreshold(2),
                config.GetMemoryThreshold(25), config.GetMemoryThreshold(26)));
            // Level -1 gives int.MaxValue.
            Assert.Equal((1, 2, 25, int.MaxValue), (config.GetCurrentLevelMaxFullTimes(0), config.GetCurrentLevelMaxFullTimes(1),
                config.GetCurrentLevelMaxFullTimes(10), config.GetCurrentLevelMaxFullTimes(-1)));
            Assert.Equal(0, config.GetNumOfRewardMemFrag());
            PrefsUtils.SetMemoryFullTimes(2);
            // Two full memories earn one fragment, up from none at the start.
            Assert.Equal(1, config.GetNumOfRewardMemFrag());
            Assert.False(config.IsBaoLevelUpgrade());
            PrefsUtils.SetLevel(2);
            // With two full memories stored, raising the stored level to 2 makes an upgrade due.
            Assert.True(config.IsBaoLevelUpgrade());
        }

        [Fact]
        public void FullMemoryUpgradesAndLevelsUpAtTheTablesMax()
        {
            var manager = NumericalManager.GetInstance();
            var events = "";
            // Both subscribers append to one string, which records the order of events.
            manager.RegisterMemoryFullSubscriber((full, value) => events += " full" + full + "=" + value);
            manager.RegisterLevelSubscriber(level => events += " level" + level);
            manager.AddExperience(500);
            Assert.Equal((500, false), (PrefsUtils.GetMemoryValue(), PrefsUtils.IsUpgrading()));
            // 500 + 200 crosses the 600 threshold: memory stops at 600, upgrading starts, and the
            // first full memory raises the level to 1.
            manager.AddExperience(200);
            Assert.Equal((600, true, 1, 1), (PrefsUtils.GetMemoryValue(), PrefsUtils.IsUpgrading(),
                PrefsUtils.GetMemoryFullTimes(), PrefsUtils.GetLevel()));
            manager.AddExperience(100);
            // While upgrading, the added 100 still counts toward experience (700), but memory
            // stays at the 600 cap.
            Assert.Equal((700, 600), (PrefsUtils.GetExperienceValue(), PrefsUtils.GetMemoryValue()));
            foreach (var exp in new[] {900, 1200})
            {
                // Clearing the upgrade flag and memory before each add lets the next threshold
                // (900, then 1200) fill memory again.
                PrefsUtils.SetIsUpgrading(false);
                PrefsUtils.SetMemoryValue(0);
                manager.AddExperience(exp);
            }
            // The third full memory does not raise the level past 2, so the events end with
            // full3=1200 and no level3.
            Assert.Equal((3, 2), (PrefsUtils.GetMemoryFullTimes(), PrefsUtils.GetLevel()));
            Assert.Equal(" full1=600 level1 full2=900 level2 full3=1200", events);
            // The level-up to 2 reaches infoc.log under the mate_cn_level_bot table.
            Assert.Contains("mate_cn_level_bot\tlevel_bot=2", File.ReadAllText(Path.Combine(DataDir, "infoc.log")));
        }
    }
}
