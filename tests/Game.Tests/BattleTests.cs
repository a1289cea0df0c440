/*
 * Drives one battle level from start to win. The test checks the team, gem pool and first wave
 * that StartBattle builds, turns the wheel with DragWheel to fire a slot's ability, kills the wave
 * with Damage and KillDeadMonsters, then moves through the waves until the level is won and the
 * main menu loads. A second test lets a monster wipe the team, leaves the level and checks that
 * nothing is left to resume. A third applies a buff from a skill's string parameters under the
 * current culture and then under a culture whose decimal mark is a comma.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The battle core.</summary>
    public class BattleTests : BattleHost
    {
        [Fact]
        public void TheLevelIsBuiltFoughtWaveByWaveAndWon()
        {
            Battle battle = StartBattle("1-1-1-1");
            // Each of the first three wheel slots must hold a hero whose GUID matches the player's
            // item at the same index, and that hero must also be in the team's list.
            for (int i = 0; i < 3; i++)
            {
                HeroComponent hero = battle.Wheel.GetHeroSlotComponentBySlotIndex(i).GetComponentInChildren<HeroComponent>();
                Assert.Equal(Player.Items[i].GUID, hero.GetHeroInfo().GUID);
                Assert.Contains(hero.gameObject, battle.Heroes.HeroList);
            }
            // The team shares one HP pool, the sum of the three heroes: 350 + 350 + 400 = 1100.
            Assert.Equal(350f + 350f + 400f, battle.Heroes.TotalHP);
            Assert.Equal(6, battle.GemPool.GetComponentsInChildren<GemComponent>().Length);
            MonsterComponent[] wave = battle.AliveMonsters;
            Assert.Equal(new[] { 800f, 800f }, wave.Select(m => m.CurrentHP));

            // The ATB gauge is read, 30 frames run, and the gain must be close to 1, within 0.9 to
            // 1.1.
            float atb = wave[0].CurrentATBValue;
            Frames(30);
            Assert.InRange(wave[0].CurrentATBValue - atb, 0.9f, 1.1f);
            Assert.True(battle.Trigger.IsTriggerable());
            // Slot 1 comes to the trigger: its ability takes its gems, its neighbours strike.
            DragWheel(60f);
            // The ability at the trigger uses two gems, counts as one skill match and empties the
            // trigger until it fills again.
            Assert.Equal(2, battle.GemPool.GetComponentsInChildren<GemComponent>().Count(g => g.IsUsed));
            Assert.Equal(1u, LevelSystem.Instance.SkillMatchCount);
            Assert.False(battle.Trigger.IsTriggerable());
            // Each of the two 800-HP monsters takes 50 less 5, so the wave's total falls from 1600
            // to 1600 − 90 = 1510.
            Assert.Equal(1600f - 2 * (50f - 5f), wave.Sum(m => m.CurrentHP));
            // Turned again before the trigger has filled: the wheel snaps to a slot and nothing fires.
            DragWheel(-100f);
            // The angle is compared to three decimal places; the match count staying at 1 shows
            // that no second ability fired.
            Assert.Equal(300f, battle.Wheel.transform.eulerAngles.z, 3);
            Assert.Equal(1u, LevelSystem.Instance.SkillMatchCount);

            // Each monster killed drops its gold (and the item the server put on one of them).
            GameObject attacker = battle.Heroes.HeroList[0];
            Transform dropped = GameObject.Find("MonsterCanvas/DropPanel").transform;
            // Each monster is dealt its current HP plus its defence, so the hit still brings it to
            // zero after the defence is taken off.
            foreach (MonsterComponent monster in wave) Damage(attacker, monster.gameObject, monster.CurrentHP + monster.Defence);
            KillDeadMonsters();
            Assert.Equal(2, dropped.childCount);
            Assert.Empty(battle.AliveMonsters);
            // NextWaveOrFinish returns true because another wave follows; that wave has three
            // monsters and the wave index reads 2.
            Assert.True(NextWaveOrFinish());
            Assert.Equal(3, battle.AliveMonsters.Length);
            Assert.Equal(2, battle.Level.CurrentWaveIndex);
            string levelExit = null;
            // The callback keeps the last log line that starts with the level-exit prefix. It is
            // removed right after WinLevel so that later log output is not captured.
            Application.LogCallback keep = (text, stack, type) => { if (text.StartsWith("SeedMetrics LevelExit ")) levelExit = text; };
            Application.logMessageReceived += keep;
            int waves = WinLevel();
            Application.logMessageReceived -= keep;
            // The level's end reaches the analytics with its fields.
            Assert.Contains("Name: ", levelExit);
            Assert.Contains("HasCompleted: True", levelExit);
            // Five drops in all: the first wave's two plus the three monsters of the wave that
            // WinLevel cleared as its single wave.
            Assert.Equal(5, dropped.childCount);
            Assert.Equal(1, waves);
            Assert.Equal((int)Player.EnteredLevel.Gold, RewardsComponent.Gold);
            Assert.Equal(101u, RewardsComponent.DropList.Single().ItemID);
            Assert.True(LevelSystem.Instance.IsFinished);
            // The unfinished-level state reads 3 after a won level, where the lost level in the
            // next test reads 0.
            Assert.Equal(3, GameRecoveryManager.Instance.GetUnfinishedLevelState());
            // One more frame lets the scene change take effect.
            Host.Frame();
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        [Fact]
        public void TheTeamKilledLosesTheLevelAndNothingIsLeftToResume()
        {
            Battle battle = StartBattle("1-1-1-1");
            MonsterComponent monster = battle.AliveMonsters[0];
            // Frames run, at most 300 of them, until the monster's ATB lets it act, so the hit
            // below comes from a monster that is able to act.
            Assert.True(Host.RunUntil(() => monster.GetComponent<ATBPropertyComponent>().CanPerformAction(), 300));
            // Damage equal to the team's total HP takes the shared pool to exactly zero.
            Damage(monster.gameObject, battle.Heroes.gameObject, battle.Heroes.TotalHP);
            Assert.Equal(0f, battle.Heroes.CurrentHP);

            // The level is left by hand after the wipe. It is not marked finished and its
            // unfinished state is 0, so no resume is offered.
            LevelControlComponent.OnLeaveLevel();
            Host.Frame();
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.False(LevelSystem.Instance.IsFinished);
            Assert.Equal(0, GameRecoveryManager.Instance.GetUnfinishedLevelState());
        }

        [Fact]
        public void ABuffAppliedFromASkillTakesItsValuesFromTheSkillsParameters()
        {
            // Parameters are strings. The asserts show that "1.5" at index 2 becomes PowerTimes
            // and "4" at index 3 becomes both Interval and Duration.
            var skill = new BasicSkillInfo { IsBuff = true, Parameters = new System.Collections.Generic.List<string> { "HSPowerUp", "0", "1.5", "4" } };
            var buff = (PowerBuffComponent)BuffDebuffComponent.ApplyBuff(new GameObject("Hero"), "PowerBuffComponent", skill);
            Assert.Equal(1.5f, buff.PowerTimes);
            Assert.Equal(4f, buff.Interval);
            Assert.Equal(4f, buff.Duration);

            // The same on a device whose decimal mark is a comma.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Under de-DE a culture-sensitive parse of "1.5" would not give 1.5, so this assert
            // holds only if the buff parses its parameters the same way under any culture.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5f, ((PowerBuffComponent)BuffDebuffComponent.ApplyBuff(new GameObject("Hero"), "PowerBuffComponent", skill)).PowerTimes);
            }
            finally
            {
                // The finally puts the culture back even when the assert throws, so later code on
                // this thread sees the original culture.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
