/*
 * Sends GM commands either through GMCommandAction, as an FSM state would, or directly through
 * GMTool.HandleSingleCommandAndReturnResult. That call returns false for a command name no live
 * component provides, and for arguments the command rejects. The entry-scene test shows that
 * commands come from a scene's GM component and disappear when the component is destroyed with its
 * scene. The battle tests use the GamePlay scene's component to cast skills, play effects and
 * clear a wave.
 */
using GalriVo.Inverse;
using GalriVo.Inverse.Utility.Tools;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GM commands by name, from the FSM's command action, to the [GmMethod] methods.</summary>
    public class GmTests : AccountHost
    {
        /// <summary>
        /// Resets the action to its defaults, wraps each argument in an FsmString, and attaches the
        /// action to a fresh FSM. It requires the action to finish within OnEnter.
        /// </summary>
        private static void Command(string command, params string[] parameters)
        {
            var action = new GMCommandAction();
            action.Reset();
            action.Command = command;
            action.Parameters = System.Array.ConvertAll(parameters, p => new FsmString { Value = p });
            action.Fsm = new GameObject("GMFsm").AddComponent<PlayMakerFSM>().Fsm;
            action.OnEnter();
            Assert.True(action.Finished);
        }

        [Fact]
        public void TheEntrySceneCommandsChangeTheServerAddressAndGoToAScene()
        {
            // No GM component exists yet, so even Reload is unknown.
            Assert.False(GMTool.HandleSingleCommandAndReturnResult("Reload"));
            // Points requests at an unused port first, so the successful request below shows that
            // changerequestip took effect.
            ClientRequester.SERVICE_SERVER_IP = "http://127.0.0.1:" + FreePort() + "/";
            var gm = new GameObject("GM").AddComponent<GMEntrySceneCommand>();
            Host.Frame();

            // Passes host:port without the scheme or trailing slash; the command rebuilds the full
            // address to match Server.Address.
            Command("changerequestip", Server.Address.Substring("http://".Length).TrimEnd('/'));
            Assert.Equal(Server.Address, ClientRequester.SERVICE_SERVER_IP);
            Assert.Equal("Success", Request(new RequestCreateNewAccount("Gm")));

            Assert.False(GMTool.HandleSingleCommandAndReturnResult("NoSuchCommand"));
            // Scene index 9 is refused, and index 2 loads GamePlay.
            Assert.False(GMTool.HandleSingleCommandAndReturnResult("Goto", "9"));
            Command("Goto", "2");
            Host.Frame();
            Assert.Equal("GamePlay", Application.loadedLevelName);
            // The component went with the scene: its commands are unknown again.
            Assert.True(gm == null);
            Assert.False(GMTool.HandleSingleCommandAndReturnResult("ChangeRequestIP", "localhost"));
        }
    }

    /// <summary>In a battle, the GamePlay scene's GM component casts a hero's skill.</summary>
    public class GmBattleTests : BattleHost
    {
        [Fact]
        public void HeroCastSendsTheSkillItsParametersAndExecutes()
        {
            StartBattle("1-1-1-1");
            MonsterComponent target = HeroTeamComponent.Current.GetCurrentTarget().GetComponent<MonsterComponent>();
            float hp = target.CurrentHP;
            // The arguments are the skill object's name, hero index 0 and the value 2.
            Assert.True(GMTool.HandleSingleCommandAndReturnResult("herocast", "HSNormalAttack", "0", "2"));
            // One frame lets the cast run before its parameter and damage are checked.
            Frames(1);
            Transform attack = Battle.Heroes.HeroList[0].transform.Find("HSNormalAttack");
            // The value 2 is stored as the skill's int parameter at index 2.
            Assert.Equal(2, attack.GetComponent<ParameterParserComponent>().GetInt(2));
            Assert.True(target.CurrentHP < hp);
            // A skill name the hero doesn't carry is refused.
            Assert.False(GMTool.HandleSingleCommandAndReturnResult("HeroCast", "NoSuchSkill", "0", "2"));
        }

        [Fact]
        public void PlayEffectPlacesItAndGoWaveFellsTheWaveForTheOneNamedAgain()
        {
            StartBattle("1-1-1-1");
            Assert.True(GMTool.HandleSingleCommandAndReturnResult("PlayEffect", "Effect_Slash", "0"));
            MonsterComponent[] wave = Battle.AliveMonsters;
            // GoWave drops every monster of the current wave to 0 HP and sends each one
            // TriggerHurt.
            Assert.True(GMTool.HandleSingleCommandAndReturnResult("GoWave", "1"));
            Assert.All(wave, m => Assert.Equal(0f, m.CurrentHP));
            Assert.Contains("TriggerHurt", wave[0].GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents);
            KillDeadMonsters();
            // Once the dead are removed, the level advances to wave index 1, which has two
            // monsters.
            Assert.True(NextWaveOrFinish());
            Assert.Equal(1, Battle.Level.CurrentWaveIndex);
            Assert.Equal(2, Battle.AliveMonsters.Length);
        }
    }
}
