using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The skill objects' FSM part on a battle: each skill object's Execute state runs its cast
    /// component when the GM command sends it "Execute"; a monster's FSM takes its turn once its
    /// gauge is full; a friend's hero may help; trails carry their hits.
    /// </summary>
    public abstract class SkillHost : BattleHost
    {
        /// <summary>The trail effects' prefabs fly a hit to its target, where it lands (a reflected hit);
        /// the monster's shows the icon of its next skill.</summary>
        protected SkillHost()
        {
            foreach (string trail in new[] { "HeroBezierPath", "MonsterBezierPath" })
            {
                GameObject prefab = Resources.Load<GameObject>(PathConfig.EFFECT_PREFABS_PATH + trail);
                if (prefab.GetComponent<BezierPathComponent>() == null) prefab.AddComponent<BezierPathComponent>();
            }
            GameObject monster = Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "MonsterUISet");
            if (monster.GetComponent<ShowMonsterSkillIconComponent>() == null)
                SetField(monster.AddComponent<ShowMonsterSkillIconComponent>(), "m_SkillIcon", PageScene.AssetChild("SkillIcon", monster.transform).AddComponent<UnityEngine.UI.Image>());
        }

        protected override void OnFsmEvent(PlayMakerFSM fsm, string name)
        {
            BaseSkillCastComponent cast = fsm.GetComponent<BaseSkillCastComponent>();
            if (cast != null && name == "Execute") cast.Execute();
            else base.OnFsmEvent(fsm, name);
        }

        /// <summary>Signs in, takes a friend's hero of that unit as helper with that ability chosen
        /// (as the helper list does before the level is entered), then plays the level.</summary>
        protected Battle StartBattle(string levelID, uint helper, int ability)
        {
            SignIn();
            var friend = new FriendInfo(new DetailFriendDataSchema { PlayerID = "123456789", ItemID = helper, UnitLevel = 1, UnlockSkillNumber = ability });
            TeamSystem.Instance.AssignHelperToTeams(friend);
            TeamSystem.Instance.SetHelperSkill(ability);
            EnterLevel(levelID);
            LevelSystem.Instance.Play();
            Host.Frame();
            return PlayLevelFlow();
        }

        /// <summary>The monster FSM's attack once its gauge is full: the current skill is cast, the
        /// gauge restarts and the next skill is picked.</summary>
        protected void MonsterTurn(MonsterComponent monster)
        {
            Assert.True(Host.RunUntil(() => monster.GetComponent<ATBPropertyComponent>().CanPerformAction(), 600));
            var pool = monster.GetComponent<MonsterSkillPoolComponent>();
            pool.TriggerCurrentSkill();
            PlayFsmEvents();
            monster.ResetMonster();
            pool.AssignNextSkill();
        }
    }
}
