using System.Linq;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The GamePlay scene's parts a test drives.</summary>
    public sealed class Battle
    {
        public GameBuilderComponent Builder;
        public LevelComponent Level;
        public LevelControlComponent Control;
        public HeroTeamComponent Heroes;
        public WheelComponent Wheel;
        public WheelTriggerComponent Trigger;
        public GemPoolComponent GemPool;
        public MonsterTeamComponent Monsters;

        public MonsterComponent[] AliveMonsters
        {
            get { return Monsters.GetAlivedMonsters().Select(m => m.GetComponent<MonsterComponent>()).ToArray(); }
        }
    }

    /// <summary>
    /// The host's part of a battle: a signed-in player with the content loaded and a team, the
    /// GamePlay scene's root objects made as the scene holds them when LevelSystem loads it (the
    /// names and components the code looks up, the prefabs it instantiates), and the FSM graphs'
    /// part: the level flow (build, waves, end), the wheel's touch events, the hero normal attack
    /// and a monster's death.
    /// </summary>
    public abstract class BattleHost : AccountHost
    {
        protected GameServer.Player Player;
        protected Battle Battle;

        protected BattleHost()
        {
            Host.LevelLoaded += OnLevelLoaded;
            Input.touches = new Touch[0];
        }

        public override void Dispose()
        {
            Host.LevelLoaded -= OnLevelLoaded;
            Input.touches = new Touch[0];
            base.Dispose();
        }

        /// <summary>The content loaded, the entry scene's MainEntry (it starts the systems), a new
        /// account logged in with its bag and level status, and a team of the starter heroes (the
        /// team reply, as a login brings it).</summary>
        protected void SignIn()
        {
            ContentHost.Load(Server);
            new GameObject("MainEntry").AddComponent<MainEntry>();
            Host.Frame();
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            Player = Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID);
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            var team = new TeamSchema();
            foreach (var item in Player.Items) team.MemberList.Add(new TeamMemberSchema { GUID = item.GUID });
            var teams = new ReplyTeamSchema { TeamNumber = 1 };
            teams.TeamList.Add(team);
            PageScene.Deliver(PacketIDType.REPLY_TEAM_INFO, teams);
            Assert.True(ContentHost.RunUntil(() => TeamSystem.Instance.IsTeamSystemReady));
        }

        /// <summary>Enters the level as GoBattlePage does once its request is answered.</summary>
        protected ReplyEnterLevelSchema EnterLevel(string levelID)
        {
            LevelSystem.Instance.LevelID = levelID;
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestEnterLevel(levelID, null));
            ReplyEnterLevelSchema reply = null;
            connection.ConnectionSucceededHandler = group => reply = group.ReplyPacket<LevelInfoPacket>().Data;
            Assert.Equal("Success", RunConnection(connection));
            LevelSystem.Instance.Difficulty = reply.Difficulty;
            LevelSystem.Instance.BonusRate = reply.BonusRate;
            LevelSystem.Instance.BuildCurrentLevel(reply);
            return reply;
        }

        /// <summary>The connection UI of the request of that type, once the code has made it.</summary>
        protected static ServerConnection Pending<T>() where T : ClientRequester
        {
            ServerConnection found = null;
            Assert.True(Host.RunUntil(() => (found = Object.FindObjectsOfType<ServerConnection>().FirstOrDefault(c => Field<ClientRequester>(c, "m_Requester") is T)) != null, 30));
            return found;
        }

        /// <summary>The connection FSM for a request the server refuses: the retry check (no
        /// retry), the error box (hidden or shown), then the failure handler; the error id.</summary>
        protected static int Refuse(ServerConnection connection)
        {
            connection.MakeRequest();
            Assert.True(Host.RunUntil(() => connection.FSM.Fsm.ReceivedEvents.Contains("Failure"), 300));
            Assert.False(connection.CanFailedRetry());
            connection.OnShowErrorMessageBox();
            connection.HandleConnectionFailed();
            Object.Destroy(connection.gameObject);
            return Field<int>(connection, "m_ErrorID");
        }

        /// <summary>Signs in, enters the level and plays it: the GamePlay scene loads and its flow
        /// builds the game and sets up the first wave.</summary>
        protected Battle StartBattle(string levelID)
        {
            SignIn();
            EnterLevel(levelID);
            LevelSystem.Instance.Play();
            Host.Frame();
            return PlayLevelFlow();
        }

        /// <summary>The level FSM once the scene has started: the game is built after the heroes'
        /// Start, then the first wave comes (or the wave the recovery restored).</summary>
        protected Battle PlayLevelFlow()
        {
            Assert.Equal("GamePlay", Application.loadedLevelName);
            Assert.True(Host.RunUntil(() => Battle.Heroes.HeroList.Count > 0, 10));
            Assert.True(Battle.Builder.BuildGame((int)LevelSystem.Instance.CurrentLevel.ID));
            Assert.True(Battle.Level.SetupNextWave());
            Host.Frame();
            return Battle;
        }

        /// <summary>The level FSM when no monster of the wave is alive: the next wave, or the level won.</summary>
        protected bool NextWaveOrFinish()
        {
            if (Battle.Level.SetupNextWave())
            {
                Host.Frame();
                return true;
            }
            Battle.Control.FinishLevel();
            return false;
        }

        /// <summary>A monster FSM's death state, for each monster hurt to 0 HP that is still up:
        /// its rewards, its drop, then out of play.</summary>
        protected void KillDeadMonsters()
        {
            foreach (GameObject monster in Battle.Monsters.GetDeadMonsters().Where(m => m.activeSelf))
            {
                MonsterComponent component = monster.GetComponent<MonsterComponent>();
                component.Suspend();
                component.SpawnDropItem();
                component.Inactivate();
            }
        }

        /// <summary>A skill's damage action: that much damage from the attacker to the receiver.</summary>
        protected static void Damage(GameObject attacker, GameObject receiver, float amount)
        {
            new ApplyDamage { Attacker = attacker, Receiver = receiver, DamageAmount = amount, HitCount = 1 }.OnEnter();
        }

        /// <summary>The wheel's touch events: a finger down on the ring, moved by that many degrees
        /// around the wheel's centre, then lifted; the wheel's FSM calls HandleMouse* on each event
        /// and the snap runs its frames.</summary>
        protected void DragWheel(float degrees)
        {
            Vector3 centre = Camera.main.WorldToScreenPoint(Battle.Wheel.transform.position);
            float radius = 1.2f * (Camera.main.WorldToScreenPoint(Battle.Wheel.transform.position + Vector3.up).y - centre.y);
            const int steps = 6;
            for (int i = 0; i <= steps + 1; i++)
            {
                float angle = (90f + degrees * Mathf.Min(i, steps) / steps) * Mathf.Deg2Rad;
                Input.mousePosition = centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
                Input.touches = i <= steps ? new[] { new Touch { fingerId = 0, position = Input.mousePosition } } : new Touch[0];
                Frames(1);
            }
            Frames(10);
        }

        /// <summary>Runs frames, and after each the FSMs' part for the events sent to them: the
        /// wheel's touch events, the present flow, the heroes' normal attacks.</summary>
        protected void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.Frame();
                PlayFsmEvents();
            }
        }

        /// <summary>The FSMs' part for the events sent to them since the last call.</summary>
        protected void PlayFsmEvents()
        {
            foreach (PlayMakerFSM fsm in Object.FindObjectsOfType<PlayMakerFSM>())
            {
                m_Seen.TryGetValue(fsm, out int seen);
                for (; seen < fsm.Fsm.ReceivedEvents.Count; m_Seen[fsm] = ++seen)
                    OnFsmEvent(fsm, fsm.Fsm.ReceivedEvents[seen]);
            }
        }

        private readonly System.Collections.Generic.Dictionary<PlayMakerFSM, int> m_Seen = new System.Collections.Generic.Dictionary<PlayMakerFSM, int>();

        /// <summary>An FSM's part for one event sent to it; a test class adds the FSMs it plays.</summary>
        protected virtual void OnFsmEvent(PlayMakerFSM fsm, string name)
        {
            if (fsm.gameObject == Battle.Wheel.gameObject && fsm.FsmName == "Wheel")
            {
                if (name == "MouseDown") Battle.Wheel.HandleMouseDown();
                if (name == "MouseDrag") Battle.Wheel.HandleMouseDrag();
                if (name == "MouseUp") Battle.Wheel.HandleMouseUp();
            }
            else if (fsm.FsmName == "FightingPresentFlow" && name == "Execute") OnFightingPresentFlow(fsm);
            else if (fsm.name == "HSNormalAttack" && name == "Execute") OnNormalAttack(fsm.gameObject);
        }

        /// <summary>The FightingPresentFlow FSM on each "Execute": the slot's ability in the centre,
        /// the normal attacks of its neighbours.</summary>
        private void OnFightingPresentFlow(PlayMakerFSM fsm)
        {
            var slots = Battle.Wheel.GetComponent<WheelSlotTriggerComponent>();
            int index = fsm.FsmVariables.GetFsmInt("MainTriggerIndex").Value;
            slots.TriggerLeftNormalAttack(index);
            slots.TriggerCenterAbilityAttack(index);
            slots.TriggerRightNormalAttack(index);
        }

        /// <summary>A hero's normal attack FSM on "Execute": damage of the hero's power to the team's target.</summary>
        private static void OnNormalAttack(GameObject attack)
        {
            GameObject hero = attack.transform.parent.gameObject;
            var damage = new ApplyDamage
            {
                Attacker = hero,
                Receiver = HeroTeamComponent.Current.GetCurrentTarget(),
                DamageAmount = hero.GetComponent<HeroComponent>().NormalAttackPowerPoint,
                HitCount = attack.GetComponent<ParameterParserComponent>().GetInt(2),
            };
            damage.OnEnter();
        }

        /// <summary>Every wave's monsters hurt to death by the first hero, wave after wave, until
        /// the level is won; the waves fought.</summary>
        protected int WinLevel()
        {
            int waves = 1;
            for (; ; waves++)
            {
                foreach (MonsterComponent monster in Battle.AliveMonsters)
                    Damage(Battle.Heroes.HeroList[0], monster.gameObject, monster.CurrentHP + monster.Defence);
                KillDeadMonsters();
                if (!NextWaveOrFinish()) return waves;
            }
        }

        /// <summary>The MainMenu scene (after a level): its page systems and MainMenu.</summary>
        private protected PageScene Menu;

        private void OnLevelLoaded(string level)
        {
            if (level == "GamePlay") Battle = GamePlayScene();
            if (level != "MainMenu") return;
            string data = Application.persistentDataPath;
            Menu = new PageScene();
            Application.persistentDataPath = data;
            new GameObject("MainMenu").AddComponent<MainMenu>();
        }

        /// <summary>The GamePlay scene's root objects; Main comes last, as its Awake finds the team.</summary>
        private Battle GamePlayScene()
        {
            var battle = new Battle();
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0f, 0f, -10f);
            new GameObject("TopMostCanvas", typeof(RectTransform), typeof(Canvas));
            PageScene.UI("DropPanel", new GameObject("MonsterCanvas", typeof(RectTransform), typeof(Canvas)).transform);
            GameObject scenePanel = PageScene.UI("ScenePanel", null);
            ((RectTransform)scenePanel.transform).sizeDelta = new Vector2(640f, 400f);
            PageScene.UI("Background", scenePanel.transform).AddComponent<Image>();
            PageScene.UI("Atmosphere", scenePanel.transform);
            PageScene.UI("MonsterPanel", null);
            new GameObject("Rewards", typeof(RewardsComponent));
            battle.Monsters = new GameObject("MonsterTeam").AddComponent<MonsterTeamComponent>();
            new GameObject("GMCommand").AddComponent<GMCommandComponent>();

            GameObject heroTeam = new GameObject("HeroTeam");
            heroTeam.SetActive(false);
            battle.Heroes = heroTeam.AddComponent<HeroTeamComponent>();
            battle.Heroes.HPObject = new GameObject("HP");
            battle.Heroes.HPObject.transform.SetParent(heroTeam.transform);

            GameObject wheel = PageScene.UI("Wheel", PageScene.UI("GameWheel", null).transform);
            wheel.SetActive(false);
            ((RectTransform)wheel.transform).sizeDelta = new Vector2(4f, 4f);
            ((RectTransform)PageScene.UI("GemContainer", wheel.transform.parent).transform).sizeDelta = Vector2.one;
            battle.Wheel = wheel.AddComponent<WheelComponent>();
            wheel.AddComponent<PlayMakerFSM>().FsmName = "Wheel";
            var flow = wheel.AddComponent<PlayMakerFSM>();
            flow.FsmName = "FightingPresentFlow";
            flow.FsmVariables.GetFsmInt("MainTriggerIndex");
            var slotTrigger = wheel.AddComponent<WheelSlotTriggerComponent>();

            battle.Trigger = new GameObject("WheelTrigger").AddComponent<WheelTriggerComponent>();
            battle.GemPool = new GameObject("GemPool").AddComponent<GemPoolComponent>();
            AssetFields(battle.GemPool, ("m_GemPrefab", Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "Gem")));
            AssetFields(battle.Trigger, ("m_TargetObject", wheel), ("m_HeroTeam", heroTeam));
            AssetFields(battle.Heroes, ("m_WheelComponent", battle.Wheel));
            AssetFields(battle.Wheel, ("m_SlotPrefab", SlotPrefab()), ("m_HeroTeam", heroTeam), ("m_Trigger", battle.Trigger.gameObject),
                ("m_HeroAbilityListObject", new GameObject("HeroAbilityList")), ("m_TouchToken", new GameObject("TouchToken").AddComponent<TouchTokenComponent>()));
            AssetFields(slotTrigger, ("m_GemPool", battle.GemPool.gameObject), ("m_HeroTeam", heroTeam),
                ("m_CutSceneUI", new GameObject("CutSceneUI", typeof(PlayMakerFSM))), ("m_SpawnRoot", new GameObject("SpawnRoot")));

            GameObject level = new GameObject("CurrentLevel");
            battle.Level = level.AddComponent<LevelComponent>();
            battle.Builder = new GameObject("GameBuilder").AddComponent<GameBuilderComponent>();
            battle.Builder.LevelComponent = battle.Level;
            battle.Builder.GemPoolComponent = battle.GemPool;
            battle.Builder.WheelTriggerComponent = battle.Trigger;
            battle.Control = new GameObject("LevelSceneFSM", typeof(PlayMakerFSM)).AddComponent<LevelControlComponent>();
            MonsterPrefab();

            heroTeam.SetActive(true);
            wheel.SetActive(true);
            new GameObject("Main").AddComponent<Main>().LevelSceneFSMObject = battle.Control.gameObject;
            Battle = battle;
            return battle;
        }

        /// <summary>The wheel's slot prefab: a rotation group for the hero, whose prefab carries its
        /// team skill's holder and the normal attack skill object, and the ability's cooldown text
        /// and mask.</summary>
        private GameObject SlotPrefab()
        {
            GameObject slot = PageScene.AssetChild("Slot");
            PageScene.AssetChild("RotationGroup", slot.transform);
            GameObject hero = PageScene.AssetChild("Hero");
            hero.AddComponent<HeroComponent>();
            hero.AddComponent<HeroActiveSkillComponent>();
            GameObject attack = PageScene.AssetChild("HSNormalAttack", hero.transform);
            attack.AddComponent<ParameterParserComponent>();
            attack.AddComponent<PlayMakerFSM>();
            AssetFields(slot.AddComponent<HeroSlotComponent>(), ("m_HeroPrefab", hero),
                ("m_CDText", PageScene.AssetChild("CDText", slot.transform).AddComponent<Text>()), ("m_CDMask", PageScene.AssetChild("CDMask", slot.transform).AddComponent<Image>()));
            return slot;
        }

        /// <summary>The monster prefab a wave instantiates: the monster with its UI, its Spine
        /// holder and the drop it spawns.</summary>
        private static void MonsterPrefab()
        {
            GameObject monster = Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "MonsterUISet");
            if (monster.GetComponent<MonsterComponent>() != null) return;
            PageScene.AssetChild("Monster", monster.transform);
            monster.AddComponent<PlayMakerFSM>().FsmName = "Monster";
            monster.AddComponent<MonsterSkillPoolComponent>();
            AssetFields(monster.AddComponent<MonsterComponent>(),
                ("m_DropTemplate", Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "MonsterDrop")),
                ("m_UIGroup", PageScene.AssetChild("UIGroup", monster.transform)));
        }

        /// <summary>Sets a component's serialized fields, as a scene or prefab asset holds them.</summary>
        private static void AssetFields(Component component, params (string Name, Object Value)[] fields)
        {
            foreach (var field in fields) SetField(component, field.Name, field.Value);
        }
    }
}
