/*
 * Runs battles through SkillHost, with StartBattle taking a stage and, in some tests, a helper and
 * one of its abilities. Each test advances time with Frames, casts by dragging the wheel or
 * pressing the team-skill button, and then checks HP, action points, cooldowns, buffs, gauges and
 * gems. The expected numbers are traced from the values in the asserts. For example, each hit is a
 * power figure minus 5, as in 2 × (50 − 5) for two normal attacks.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Hero skills from the wheel's abilities, the leader's team skill and the
    /// neighbours' normal attacks, on the starter team and a friend's helper.</summary>
    public class HeroSkillTests : SkillHost
    {
        /// <summary>
        /// Passed as StartBattle's second argument to add a friend's helper. The third argument
        /// differs between the two helper tests, and each test checks different ability effects.
        /// </summary>
        private const uint Helper = 9;

        [Fact]
        public void AnAbilityFromTheWheelHealsTheTeamAndItsNeighboursStrike()
        {
            Battle battle = StartBattle("1-1-1-1");
            MonsterComponent[] wave = battle.AliveMonsters;
            // Taking 200 damage first leaves room for the heal to show.
            Damage(wave[0].gameObject, battle.Heroes.gameObject, 200f);
            float hurt = battle.Heroes.CurrentHP;
            Frames(30);
            // Dragging the wheel casts slot 1's ability, with its neighbours' normal attacks.
            DragWheel(60f);
            // Slot 1's ability (a heal of half its power) lands after its effect, the normal attacks at once.
            Assert.Equal(1600f - 2 * (50f - 5f), wave.Sum(m => m.CurrentHP));
            // The heal hasn't landed yet.
            Assert.Equal(hurt, battle.Heroes.CurrentHP);
            Frames(10);
            // Ten frames later the heal of 60 × 0.5 = 30 lands.
            Assert.Equal(hurt + 60f * 0.5f, battle.Heroes.CurrentHP);
            HeroAbilityComponent ability = battle.Heroes.HeroList[1].GetComponent<HeroAbilityComponent>();
            // Its cooldown of 4 s runs on the slot's text and mask; once over, the trigger casts it again.
            Assert.InRange(ability.CDTime, 3f, 4f);
            Assert.True(ability.CDText.enabled && ability.MaskImage.enabled);
            // After 90 more frames the cooldown hasn't ended, so HP still shows only one heal.
            Frames(90);
            Assert.Equal(hurt + 30f, battle.Heroes.CurrentHP);
            Frames(30);
            // A second heal of 30 lands, and the cooldown restarts in the 3 to 4 second range.
            Assert.Equal(hurt + 2 * 30f, battle.Heroes.CurrentHP);
            Assert.InRange(ability.CDTime, 3f, 4f);
        }

        [Fact]
        public void TheTeamSkillButtonCastsTheLeadersSkillWhenItsActionPointsSufficeAndNothingHoldsIt()
        {
            Battle battle = StartBattle("1-1-1-1");
            MonsterComponent target = battle.Heroes.GetCurrentTarget().GetComponent<MonsterComponent>();
            var button = new GameObject("TeamSkill").AddComponent<UnityEngine.UI.Button>();
            // The persistent listener makes the button call TriggerTeamSkill.
            button.onClick.AddPersistentListener(battle.Heroes.TriggerTeamSkill);
            // Short of its 100 points, switched off by a script or silenced, the button does nothing.
            battle.Heroes.CurrentActionPoint = 40f;
            button.onClick.Invoke();
            battle.Heroes.CurrentActionPoint = 100f;
            GamePlaySettings.Instance.IsTeamSkillEnabled = false;
            button.onClick.Invoke();
            GamePlaySettings.Instance.IsTeamSkillEnabled = true;
            var silence = BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "SilenceTeamSkillBuffComponent", 10f, 1, new BasicSkillInfo());
            // Three presses are refused: at 40 of the 100 points, with IsTeamSkillEnabled off, and
            // under the silence buff.
            button.onClick.Invoke();
            Frames(15);
            // None of the refused presses spent points or hurt the target.
            Assert.Equal(100f, battle.Heroes.CurrentActionPoint);
            Assert.Equal(800f, target.CurrentHP);
            Object.Destroy(silence);
            // One frame lets the destroyed silence buff go away before the next press.
            Frames(1);
            button.onClick.Invoke();
            // The accepted cast plays its sound once.
            Assert.Equal(1, AudioManager.Instance.GetNumberOfPlayingSfxAudioSourcesFromPoolByName("soundgame_0007"));
            Frames(15);
            Assert.Equal(0f, battle.Heroes.CurrentActionPoint);
            // The cast spends all 100 points. Trace: 50 × 3 − 5 = 145 damage, so 800 − 145 = 655
            // HP is left.
            Assert.Equal(800f - (50f * 3f - 5f), target.CurrentHP);
            // An add-on on the skill object casts it once more after its delay, with the same parameters.
            Transform skill = battle.Heroes.HeroList[0].transform.Find(battle.Heroes.GetTeamLeaderActiveSkill().BasicSkillInfoList[0].ObjectName);
            // The add-on repeats the cast after 1 s.
            skill.gameObject.AddComponent<DelayedTriggerAddonComponent>().DelayedTime = 1f;
            Frames(45);
            // Trace: a second hit of 145 leaves 800 − 290 = 510, and the add-on then removes
            // itself.
            Assert.Equal(800f - 2 * (50f * 3f - 5f), target.CurrentHP);
            Assert.Null(skill.GetComponent<DelayedTriggerAddonComponent>());
        }

        [Fact]
        public void AHealOfTheTeamObjectsOwnSkillHasNoHeroToHealByAndDoesNothing()
        {
            Battle battle = StartBattle("1-1-1-1");
            // Index 999 names the team object, which holds no HeroComponent.
            var skill = Object.Instantiate(Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "SkillCastFlow"));
            skill.AddComponent<HSHealByHPRatioComponent>();
            skill.name = "HSHealByHPRatio_99";
            skill.transform.SetParent(battle.Heroes.transform);
            Damage(battle.AliveMonsters[0].gameObject, battle.Heroes.gameObject, 200f);
            GalriVo.Inverse.Utility.Tools.GMTool.HandleSingleCommand("HeroCast", skill.name, "999", "1", "0.1");
            Frames(15);
            // The team's HP is still 200 short of TotalHP, so the heal had no effect.
            Assert.Equal(battle.Heroes.TotalHP - 200f, battle.Heroes.CurrentHP);
        }

        [Fact]
        public void AHelpersAbilityStripsTheTargetsBuffBreaksItsCastDrainsItsGaugeAndTurnsTheGems()
        {
            Battle battle = StartBattle("1-1-1-1", Helper, 0);
            GameObject target = battle.Heroes.GetCurrentTarget();
            var gauge = target.GetComponent<ATBPropertyComponent>();
            // Puts a buff on the target and a heal buff on the team, so the ability's stripping of
            // both can be seen.
            BuffDebuffComponent.ApplyBuff(target, "PowerBuffComponent", 10f, 1, new BasicSkillInfo { IsBuff = true });
            BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "HealBuffComponent", 10f, 1, new BasicSkillInfo());
            Frames(60);
            DragWheel(-60f);
            // Reads the gauge just after the drag, so the drop is measured only over the cast.
            float before = gauge.Ratio;
            Frames(15);
            Assert.Null(target.GetComponent<PowerBuffComponent>());
            Assert.Null(battle.Heroes.GetComponent<HealBuffComponent>());
            Assert.True(target.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("IsInterrupted").Value);
            // The cast lowers the target's gauge by 0.3 to 0.5 of its ratio.
            Assert.InRange(gauge.Ratio, before - 0.5f, before - 0.3f);
            GemComponent[] gems = battle.GemPool.GetComponentsInChildren<GemComponent>();
            // The gem pool then holds four defence gems and no attack gems.
            Assert.Equal(4, gems.Count(g => g.AssignedGemType == GemComponent.GemType.GEM_TYPE_DEFENCE));
            Assert.DoesNotContain(gems, g => g.AssignedGemType == GemComponent.GemType.GEM_TYPE_ATTACK);
        }

        [Fact]
        public void AHelpersAbilityPoisonsTheTargetTickByTickAndRaisesThePowerForItsTime()
        {
            Battle battle = StartBattle("1-1-1-1", Helper, 1);
            MonsterComponent target = battle.Heroes.GetCurrentTarget().GetComponent<MonsterComponent>();
            HeroComponent leader = battle.Heroes.HeroList[0].GetComponent<HeroComponent>();
            Frames(30);
            DragWheel(-60f);
            float hp = target.CurrentHP;
            Frames(15);
            // The leader's power rises from 50 to 50 × 1.5 = 75 while the power buff lasts.
            Assert.Equal(50f * 1.5f, leader.PowerPoint);
            var poison = target.GetComponent<DamageOverTimeBuffComponent>();
            // The poison ticks at 1 s intervals, three times in all.
            Assert.Equal(new[] { 1f, 3f }, new[] { poison.Interval, poison.TriggerCounts });
            // Each second a tick of 0.3 of the caster's power at the cast (70, the poison came first).
            Frames(60);
            // Trace: two ticks of 0.3 × 70 = 21, minus 5 each, take 2 × 16 = 32 HP.
            Assert.Equal(hp - 2 * (21f - 5f), target.CurrentHP);
            Frames(40);
            // After the third tick the poison component removes itself.
            Assert.Equal(hp - 3 * (21f - 5f), target.CurrentHP);
            Assert.Null(target.GetComponent<DamageOverTimeBuffComponent>());
            Frames(200);
            // Once the power buff expires, the leader's power is back to 50.
            Assert.Null(battle.Heroes.GetComponent<PowerBuffComponent>());
            Assert.Equal(50f, leader.PowerPoint);
        }
    }
}
