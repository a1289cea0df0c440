/*
 * Drives buff components and the battle's PlayMaker actions against a started battle, without
 * running any skill's own state machine. Enter gives each action the test's own FSM, so the events
 * actions send pile up in that one FSM's ReceivedEvents, and Walk reads the last of them to step a
 * picker until it stops looping. Time-based behaviour is checked by counting frames: the ATB gain
 * over 30 frames and the frames at which heals tick. Skill effects instead run on a cast skill
 * object's FSM, bound by Effect to the variables that cast set, and Shown finds the objects they
 * spawn by clone name.
 */
using System.Linq;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Buffs on the battle's units and the battle's FSM actions, each entered as
    /// a skill's FSM state would.</summary>
    public class BuffTests : SkillHost
    {
        /// <summary>
        /// One FSM shared by every action entered within a test; its ReceivedEvents keep growing
        /// from action to action, so the checks only ever look at the last event.
        /// </summary>
        private readonly PlayMakerFSM m_Fsm = new GameObject("SkillFlow").AddComponent<PlayMakerFSM>();

        /// <summary>
        /// Binds the action to the shared FSM before OnEnter, because actions send their events and
        /// finish through Fsm; it returns the action so that Finished, stored fields or OnUpdate
        /// can be used afterwards.
        /// </summary>
        private T Enter<T>(T action) where T : FsmStateAction
        {
            action.Fsm = m_Fsm.Fsm;
            action.OnEnter();
            return action;
        }

        [Fact]
        public void ABuffScalesItsStatTicksAtItsIntervalAndGoesAfterItsTriggers()
        {
            Battle battle = StartBattle("1-1-1-1");
            var gauge = battle.AliveMonsters[0].GetComponent<ATBPropertyComponent>();
            // The slow buff is created first and its rate is set to 0.5 afterwards; over 30 frames
            // the gauge is then expected to gain about 0.5, half of the roughly 1.0 it gains once
            // the buff has gone.
            var slow = (ATBTimeBuffComponent)BuffDebuffComponent.ApplyBuff(gauge.gameObject, "ATBTimeBuffComponent", 1f, 2, new BasicSkillInfo());
            slow.ATBRate = 0.5f;
            // The monster deals 300 damage to the team first, which leaves room below full HP for
            // the two heals of 40 to show in CurrentHP.
            Damage(gauge.gameObject, battle.Heroes.gameObject, 300f);
            var regen = (HealOverTimeBuffComponent)BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "HealOverTimeBuffComponent", 1f, 2, new BasicSkillInfo { IsBuff = true });
            regen.Power = 40f;
            float hp = battle.Heroes.CurrentHP, atb = gauge.Value;
            Frames(30);
            Assert.InRange(gauge.Value - atb, 0.45f, 0.55f);
            // The first tick lands by frame 32, and HP is expected to rise by exactly Power, 40.
            Frames(2);
            Assert.Equal(hp + 40f, battle.Heroes.CurrentHP);
            // By frame 63 the second tick has landed (hp + 80), and both buffs have run out and
            // removed their components.
            Frames(31);
            Assert.Equal(hp + 80f, battle.Heroes.CurrentHP);
            Assert.Null(battle.Heroes.GetComponent<HealOverTimeBuffComponent>());
            Assert.Null(gauge.GetComponent<ATBTimeBuffComponent>());
            // With the slow gone, the gauge gains about 1.0 in the same 30 frames, twice the
            // slowed 0.5.
            atb = gauge.Value;
            Frames(30);
            Assert.InRange(gauge.Value - atb, 0.95f, 1.05f);
        }

        [Fact]
        public void DebuffImmunityRefusesADebuffButTakesABuff()
        {
            // A bare object with no battle around it is enough here: ApplyBuff decides immunity at
            // call time, giving null for the refused debuff and the component for the buff.
            var monster = new GameObject("Monster");
            BuffDebuffComponent.ApplyBuff(monster, "DebuffImmuneBuffComponent", 5f, 1, new BasicSkillInfo { IsBuff = true });
            Assert.Null(BuffDebuffComponent.ApplyBuff(monster, "DamageOverTimeBuffComponent", 1f, 3, new BasicSkillInfo()));
            Assert.NotNull(BuffDebuffComponent.ApplyBuff(monster, "PowerBuffComponent", 5f, 1, new BasicSkillInfo { IsBuff = true }));
        }

        /// <summary>Enters a picker until it sends "Done" (each "Loop" enters it again); the picks.</summary>
        private GameObject[] Walk(FsmStateAction picker, FsmVar store)
        {
            var picks = new System.Collections.Generic.List<GameObject>();
            // Stops at the first event other than "Loop", which is the picker's "Done", and reads
            // the store only after a Loop; the cap of 12 entries ends a picker that would
            // otherwise loop forever.
            for (int i = 0; i < 12 && Enter(picker).Fsm.ReceivedEvents.Last() == "Loop"; i++) picks.Add((GameObject)store.GetValue());
            return picks.ToArray();
        }

        [Fact]
        public void TheDamageHealAndBuffActionsChangeTheirTargetsAndFinish()
        {
            Battle battle = StartBattle("1-1-1-1");
            GameObject tess = battle.Heroes.HeroList[2];
            GameObject[] monsters = battle.AliveMonsters.Select(m => m.gameObject).ToArray();
            MonsterComponent first = monsters[0].GetComponent<MonsterComponent>();
            // These actions report Finished straight after OnEnter; the first monster is expected
            // at 700 HP after the 105-damage hit, then at 750 after the 50 heal.
            Assert.True(Enter(new ApplyDamage { Attacker = tess, Receiver = monsters[0], DamageAmount = 105f, HitCount = 1 }).Finished);
            Assert.Equal(700f, first.CurrentHP);
            Assert.True(Enter(new ApplyHeal { Caster = monsters[1], Receiver = monsters[0], HealAmount = 50f }).Finished);
            Assert.Equal(750f, first.CurrentHP);

            // A buff of a hero's ability takes the ability's skill info, found by its object name:
            // Tess's poison is a debuff.
            string poison = tess.GetComponent<HeroAbilityComponent>().HeroAbilityInfo.BasicSkillInfoList[0].ObjectName;
            var buff = new FsmObject();
            // The ability's prefab name and SkillTypeObject 2 let the buff take that ability's
            // skill info; StoreResult receives the very component that was added to the target.
            Enter(new ApplyBuff { Caster = tess, Target = monsters[0], BuffName = "DamageOverTimeBuffComponent", SkillPrefabName = poison, SkillTypeObject = 2, StoreResult = buff });
            Assert.Same(monsters[0].GetComponent<DamageOverTimeBuffComponent>(), buff.Value);
            var count = new FsmFloat();
            // IsBuff false counts debuffs only, so the poison just applied makes 1.
            Assert.True(Enter(new GetBuffCount { Target = monsters[0], IsBuff = false, StoreResult = count }).Finished);
            Assert.Equal(1f, count.Value);
            // Infection spreads the first monster's debuffs, and the poison is then expected on
            // the second monster.
            Assert.True(Enter(new InfectBuff { Infector = monsters[0], IsBuff = false }).Finished);
            Assert.NotNull(monsters[1].GetComponent<DamageOverTimeBuffComponent>());
            Assert.True(Enter(new RemoveBuff { Receiver = monsters[1], RemovedBuffName = "DamageOverTimeBuffComponent" }).Finished);
            Assert.Null(monsters[1].GetComponent<DamageOverTimeBuffComponent>());
            // IsRemoveAll with IsBuff false clears the first monster's debuffs without naming any
            // of them.
            Enter(new RemoveBuff { Receiver = monsters[0], IsRemoveAll = true, IsBuff = false });
            Assert.Null(monsters[0].GetComponent<DamageOverTimeBuffComponent>());

            // The leader's team skill (Blade Storm) hits three times, an ability once.
            var hits = new FsmInt();
            // SkillType 1 asks for the leader's team skill and SkillType 2 for an ability, as the
            // expected hit counts of 3 and 1 show.
            Assert.True(Enter(new GetHitCount { Caster = battle.Heroes.HeroList[0], SkillType = 1, Store = hits }).Finished);
            Assert.Equal(3, hits.Value);
            Enter(new GetHitCount { Caster = battle.Heroes.HeroList[0], SkillType = 2, Store = hits });
            Assert.Equal(1, hits.Value);
        }

        [Fact]
        public void TheMonsterActionsKillRaiseAndNotifyAndTheirPickersWalkThem()
        {
            Battle battle = StartBattle("1-1-1-1");
            GameObject[] monsters = battle.AliveMonsters.Select(m => m.gameObject).ToArray();
            // Self-destruction drops the monster's HP to 0 and sends TriggerHurt to the monster's
            // own FSM, not to the test's FSM.
            Assert.True(Enter(new DestroyMonsterSelf { Caster = monsters[0] }).Finished);
            Assert.Equal(0f, monsters[0].GetComponent<MonsterComponent>().CurrentHP);
            Assert.Equal("TriggerHurt", monsters[0].GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents.Last());
            // A single FsmVar over an FsmGameObject serves as the store for each picker walk, and
            // Walk reads it after every Loop.
            var store = new FsmVar(new FsmGameObject());
            // PickCount 5 asks for more monsters than there are: with the first monster at 0 HP,
            // only the second is picked before Done.
            Assert.Equal(new[] { monsters[1] }, Walk(new GetNextAlivedMonster { PickCount = 5, StoreResult = store, LoopEvent = new FsmEvent("Loop"), FinishedEvent = new FsmEvent("Done") }, store));
            // Dead monsters are cleared first, so the dead one counts as inactive for the next
            // picker.
            KillDeadMonsters();
            Assert.Equal(new[] { monsters[0] }, Walk(new GetNextInactiveMonster { PickCount = 5, StoreResult = store, LoopEvent = new FsmEvent("Loop"), FinishedEvent = new FsmEvent("Done") }, store));
            // Resurrection reactivates the object and restores it to 800 HP.
            Assert.True(Enter(new ResurrectMonster { Target = monsters[0] }).Finished);
            Assert.True(monsters[0].activeSelf);
            Assert.Equal(800f, monsters[0].GetComponent<MonsterComponent>().CurrentHP);

            // NotifyMonster finishes only after an OnUpdate following OnEnter; its message sets
            // IsGetNextSkill on the target monster's FSM.
            var notify = Enter(new NotifyMonster { CasterObject = monsters[1], Message = "GetNextSkill" });
            notify.OnUpdate();
            Assert.True(notify.Finished);
            Assert.True(monsters[1].GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("IsGetNextSkill").Value);
        }

        [Fact]
        public void TheHeroPickersWalkTheWholeTeamWithItsHelper()
        {
            Battle battle = StartBattle("1-1-1-1", 9, 0);
            GameObject[] team = battle.Heroes.HeroList.ToArray();
            var store = new FsmVar(new FsmGameObject());
            FsmEvent loop = new FsmEvent("Loop"), done = new FsmEvent("Done");
            // The plain hero picker walks every hero in HeroList order.
            Assert.Equal(team, Walk(new GetNextHero { StoreResult = store, LoopEvent = loop, FinishedEvent = done }, store));
            HeroInfo mira = team[3].GetComponent<HeroComponent>().GetHeroInfo();
            // Filtering by the fourth hero's class yields the second and fourth heroes, in team
            // order.
            Assert.Equal(new[] { team[1], team[3] }, Walk(new GetNextHeroByClassType { ClassType = (int)mira.ClassTypeObject, StoreResult = store, LoopEvent = loop, FinishedEvent = done }, store));
            Assert.Equal(new[] { team[0], team[1] }, Walk(new GetNextHeroByUsedGemType { GemType = 1, StoreResult = store, LoopEvent = loop, FinishedEvent = done }, store));
            // The random picker's two picks must be two different team members.
            GameObject[] two = Walk(new GetNextRandomHero { PickCount = 2, StoreResult = store, LoopEvent = loop, FinishedEvent = done }, store);
            Assert.Equal(2, two.Distinct().Count(h => team.Contains(h)));
            // Twenty single random picks, each of which must be a team member.
            for (int i = 0; i < 20; i++)
            {
                Assert.True(Enter(new RandomPickHero { StoreResult = store }).Finished);
                Assert.Contains((GameObject)store.GetValue(), team);
            }

            // Hiding completes on the first OnUpdate and deactivates both the hero and its slot's
            // ability layout.
            ActiveHero hide = Enter(new ActiveHero { Index = 1, IsActive = false });
            hide.OnUpdate();
            Assert.True(hide.Finished);
            Assert.False(team[1].activeSelf);
            Assert.False(battle.Heroes.GetHeroSlotComponentByIndex(1).AbilityLayoutObject.activeSelf);
            // Showing activates the hero already during OnEnter, but the action is only checked as
            // Finished after 20 frames and an update.
            ActiveHero show = Enter(new ActiveHero { Index = 1, IsActive = true });
            Assert.True(team[1].activeSelf);
            Frames(20);
            show.OnUpdate();
            Assert.True(show.Finished);
        }

        /// <summary>A skill effect action of a skill object's FSM, bound to the variables its cast set.</summary>
        private static T Effect<T>(T effect, Transform skillObject) where T : PlaySkillEffect
        {
            PlayMakerFSM skill = skillObject.GetComponent<PlayMakerFSM>();
            FsmVariables v = skill.FsmVariables;
            // The effect runs in the skill object's own FSM, so its "Done" event arrives there,
            // where the test checks it; the other fields are bound to the variables the cast left.
            effect.Fsm = skill.Fsm;
            effect.CasterObject = v.GetFsmGameObject("Caster");
            effect.TargetObject = v.GetFsmGameObject("Target");
            effect.TargetTypeObject = v.GetFsmInt("TargetType");
            effect.TargetObjectIndexList = v.GetFsmString("TargetObjectIndexList");
            effect.SkillName = v.GetFsmString("SkillName");
            effect.IsPlayingBezierPathEffect = v.GetFsmBool("IsPlayBezierPath");
            effect.ControlPath = 0;
            effect.FinishedEvent = new FsmEvent("Done");
            effect.OnEnter();
            return effect;
        }

        private static bool Shown(string effect)
        {
            // Unity names instantiated copies with a "(Clone)" suffix; only copies that are active
            // in the hierarchy count as shown.
            return Object.FindObjectsOfType<Transform>().Any(t => t.name == effect + "(Clone)" && t.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheSkillEffectActionsFlyTheTrailThenShowTheHitAndFinish()
        {
            Battle battle = StartBattle("1-1-1-1");
            HeroActiveSkillInfo teamSkill = battle.Heroes.GetTeamLeaderActiveSkill();
            // Casting at index 0 and then running 15 frames lets the skill object appear under the
            // leader hero, under its object name.
            teamSkill.Cast(0);
            Frames(15);
            Transform skill = battle.Heroes.HeroList[0].transform.Find(teamSkill.BasicSkillInfoList[0].ObjectName);
            PlayHeroSkillEffect hero = Effect(new PlayHeroSkillEffect { IsAbility = skill.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("IsAbility") }, skill);
            // Entering shows the bezier trail first; the hit effect appears only once the action
            // has been updated frame by frame.
            Assert.True(Shown("HeroBezierPath"));
            Assert.False(Shown("Effect_Slash"));
            // Sixteen frames, each followed by an update, are enough for the trail to finish, the
            // slash to show and the action to send Done.
            for (int i = 0; i < 16; i++) { Host.Frame(); hero.OnUpdate(); }
            Assert.True(Shown("Effect_Slash"));
            Assert.True(hero.Finished);
            Assert.Equal("Done", skill.GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents.Last());

            MonsterComponent monster = battle.AliveMonsters[0];
            MonsterTurn(monster);
            // The monster's attack skill object is its child MSAttack, and it is bound in the same
            // way once MonsterTurn has run.
            PlayMonsterSkillEffect bite = Effect(new PlayMonsterSkillEffect(), monster.transform.Find("MSAttack"));
            Assert.True(Shown("MonsterBezierPath"));
            for (int i = 0; i < 16; i++) { Host.Frame(); bite.OnUpdate(); }
            Assert.True(Shown("Effect_Claw"));
            Assert.True(bite.Finished);
        }
    }
}
