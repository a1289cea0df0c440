using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Monster skills, picked from the content's pools and cast on each full gauge.</summary>
    public class MonsterSkillTests : SkillHost
    {
        private static string Next(MonsterComponent monster)
        {
            return monster.GetComponent<MonsterSkillPoolComponent>().CurrentMonsterSkill.SkillName;
        }

        [Fact]
        public void TheTreantBitesUntilItIsHurtThenHealsItself()
        {
            Battle battle = StartBattle("1-1-1-2");
            MonsterComponent treant = battle.AliveMonsters[1];
            Assert.Equal("Bite", Next(treant));
            UnityEngine.UI.Image icon = Field<UnityEngine.UI.Image>(treant.GetComponent<ShowMonsterSkillIconComponent>(), "m_SkillIcon");
            Frames(3);
            Assert.True(icon.enabled);
            Assert.NotNull(icon.sprite);
            float hp = battle.Heroes.CurrentHP;
            MonsterTurn(treant);
            Assert.Equal(hp - 30f, battle.Heroes.CurrentHP);
            // Below half its health its second term comes: a heal of 200, then a bite.
            Damage(battle.Heroes.HeroList[0], treant.gameObject, 705f);
            MonsterTurn(treant);
            Assert.Equal("Regrow", Next(treant));
            MonsterTurn(treant);
            Assert.Equal(300f, treant.CurrentHP);
            // Once its one-shot term is spent, it bites on.
            MonsterTurn(treant);
            Assert.Equal("Bite", Next(treant));
        }

        [Fact]
        public void TrialMonstersReflectHealHexAndRaise()
        {
            Battle battle = StartBattle("2-1-1-6");
            MonsterComponent[] m = battle.AliveMonsters;
            MonsterComponent mirror = m[0], healer = m[1], hexer = m[2], necromancer = m[3];
            Assert.Equal(new[] { "Mirror", "Mend Ally", "Hex", "Raise" }, m.Select(Next));
            GameObject hero = battle.Heroes.HeroList[0];

            // Mirror: half of a hit goes back along its trail to the team, none is taken.
            MonsterTurn(mirror);
            Assert.Equal(0.5f, mirror.GetComponent<ReflectionBuffComponent>().ReflectRate);
            float team = battle.Heroes.CurrentHP;
            Damage(hero, mirror.gameObject, 100f);
            Frames(30);
            Assert.Equal(800f, mirror.CurrentHP);
            Assert.Equal(team - 50f, battle.Heroes.CurrentHP);

            // Mend Ally heals the most hurt of the others.
            Damage(hero, hexer.gameObject, 505f);
            MonsterTurn(healer);
            Assert.Equal(600f, hexer.CurrentHP);

            // Hex (its pool's first term has a chance of 0 and is never picked): a hero buff is
            // stripped, the team poisoned, a hero silenced, the attack gems turned.
            BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "PowerBuffComponent", 10f, 1, new BasicSkillInfo { IsBuff = true });
            MonsterTurn(hexer);
            Assert.Null(battle.Heroes.GetComponent<PowerBuffComponent>());
            Assert.NotNull(battle.Heroes.GetComponent<DamageOverTimeBuffComponent>());
            Assert.Single(battle.Heroes.HeroList, h => h.GetComponent<SilenceBuffComponent>() != null);
            Assert.DoesNotContain(battle.GemPool.GetComponentsInChildren<GemComponent>(), g => g.AssignedGemType == GemComponent.GemType.GEM_TYPE_ATTACK);
            Assert.Equal("Hex", Next(hexer));

            // Raise brings one of the fallen back at full health.
            Damage(hero, healer.gameObject, 900f);
            Damage(hero, hexer.gameObject, 900f);
            KillDeadMonsters();
            Assert.Equal(2, battle.AliveMonsters.Length);
            MonsterTurn(necromancer);
            Assert.Equal(3, battle.AliveMonsters.Length);
            Assert.Single(new[] { healer, hexer }, m => m.GetCurrentHPRatio() == 1f);
        }

        [Fact]
        public void ATermOfChanceZeroIsNeverPickedAndARebuildKeepsOnlyTheNewTerms()
        {
            Battle battle = StartBattle("2-1-1-6");
            MonsterComponent hexer = battle.AliveMonsters[2];
            var pool = hexer.GetComponent<MonsterSkillPoolComponent>();
            for (int i = 0; i < 500; i++)
            {
                pool.AssignNextSkill();
                Assert.Equal("Hex", Next(hexer));
            }
            Assert.True(hexer.RebuildMonster(LevelSystem.Instance.IntDifficulty + 1));
            Assert.Equal(2, hexer.GetComponentsInChildren<MonsterSkillComponent>().Length);
            Assert.Equal("Hex", Next(hexer));
        }
    }
}
