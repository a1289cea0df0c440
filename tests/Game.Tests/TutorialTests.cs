/*
 * Checks first-run tutorials built from PlayMaker actions against the real page system. The
 * constructor prepares the shared assets: a hidden tutorial mask, a start page whose tutorial
 * start point is an FSM object named TUTORIAL, a target page holding GoButton, and the team
 * wheel's faces laid out so that a drag can cross from one face to the next. Instead of running a
 * graph, each test pushes pages, uses Enter to make one action the FSM's active state, then pumps
 * frames with Frames until the action reports Finished. Running finds live tutorials by name,
 * which is how the tests see that one runs once and that a finished one does not start again.
 */
using System.Linq;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A page prefab whose tutorial start point is set by the test.</summary>
    public class TutorialStartPage : UIPage { }

    /// <summary>A page prefab holding the button a tutorial step names.</summary>
    public class TutorialTargetPage : UIPage { }

    /// <summary>First-run tutorials registered by pages, their steps, and the tutorial level.</summary>
    public class TutorialTests : BagHost
    {
        private const string TUTORIAL = "UI_TUTORIAL_ENTER_LEVEL";

        /// <summary>As the scene and the assets hold them: the page manager's tutorial mask, a page
        /// with a tutorial start point, a page with the button a step names, and the team wheel's
        /// faces side by side, each a drag source.</summary>
        public TutorialTests()
        {
            // The mask starts inactive; the tests use its visibility to tell whether a step has
            // found its target yet.
            PageScene.UI("Mask", UIPageManager.Instance.transform).AddComponent<CustomMask>().gameObject.SetActive(false);
            var tutorial = new GameObject(TUTORIAL, true);
            tutorial.AddComponent<PlayMakerFSM>();
            PageScene.Prefab<TutorialStartPage>(PathConfig.UI_PAGES_PATH + "TutorialStartPage").TutorialStartPoints = new[] { tutorial };
            var target = PageScene.Prefab<TutorialTargetPage>(PathConfig.UI_PAGES_PATH + "TutorialTargetPage");
            // The prefab may already hold GoButton from an earlier test, so the button and its ID
            // are added only once.
            if (target.transform.Find("GoButton") == null)
                PageScene.AssetChild("GoButton", target.transform).AddComponent<Button>().gameObject.AddComponent<UIButtonID>().ButtonID = "GoButton";
            Image[] faces = Resources.Load<GameObject>("Prefabs/UI/EditTeamItem").GetComponent<EditTeamItem>().HeroFace;
            for (int i = 0; i < faces.Length; i++)
            {
                // Faces 100 units wide placed 120 apart sit at x = 0, 120, 240 and so on, so a
                // 110-unit drag from the first face ends over the second.
                faces[i].rectTransform.sizeDelta = new Vector2(100f, 100f);
                faces[i].rectTransform.anchoredPosition = new Vector2(120f * i, 0f);
                // Each face needs a LongPressDragDropClone, because the drag and tap steps are
                // driven through its pointer handlers.
                if (faces[i].GetComponent<LongPressDragDropClone>() == null) faces[i].gameObject.AddComponent<LongPressDragDropClone>();
            }
        }

        private static void Push(UIPageSystem system, string page, string id)
        {
            Assert.True(system.PushPage(page, id, false));
            // Pushes are animated, so the helper waits up to 300 frames for the system to settle
            // and then gives one more frame for the page's own setup.
            Assert.True(Host.RunUntil(() => system.IsIdle, 300));
            Host.Frame();
        }

        /// <summary>The graph's part: the tutorial's FSM enters a state of this one action.</summary>
        private static T Enter<T>(GameObject tutorial, T action) where T : FsmStateAction
        {
            Fsm fsm = tutorial.GetComponent<PlayMakerFSM>().Fsm;
            // A fresh state holding just this action replaces whatever state was active, so each
            // step runs alone without the rest of a graph.
            fsm.ActiveState = new FsmState { Name = typeof(T).Name, Actions = new FsmStateAction[] { action } };
            // The action is bound to the FSM before OnEnter, because steps such as the player
            // check send their result events through it.
            action.Fsm = fsm;
            action.OnEnter();
            return action;
        }

        private static void Frames(FsmStateAction action, int count)
        {
            // Stops early once the action finishes, so a finished action is never updated again;
            // count is only an upper bound.
            for (int i = 0; i < count && !action.Finished; i++)
            {
                Host.Frame();
                action.OnUpdate();
            }
        }

        private static GameObject[] Running()
        {
            // Matches by the FSM object's name, so any tutorial started from the start point is
            // counted, whichever page started it.
            return Object.FindObjectsOfType<PlayMakerFSM>().Where(f => f.name == TUTORIAL).Select(f => f.gameObject).ToArray();
        }

        [Fact]
        public void APagesTutorialRunsOnceItsStepsWaitForTheirTargetsAndADoneTutorialStaysDone()
        {
            Push(Scene.Content, "TutorialStartPage", "Start1");
            Push(Scene.Cover, "TutorialStartPage", "Start2");
            // The start page is pushed on two page systems, yet only one tutorial runs.
            GameObject tutorial = Assert.Single(Running());

            var click = Enter(tutorial, new UITutorialClick
            {
                ShowMessageBox = true, MessageText = "id_ok", MessageBoxYOffset = 0f, EffectObject = new GameObject("Hand", true),
                m_TargetType = UITutorialTargetType.UI_BUTTON, TargetID = "GoButton", DisableButtons = true, EffectOffset = Vector3.zero,
            });
            Frames(click, 10);
            CustomMask mask = UIPageManager.Instance.Mask;
            // Ten frames pass with no page holding GoButton: the step waits, leaving the mask
            // hidden while its message box already shows the localized id_ok text.
            Assert.False(mask.gameObject.activeSelf);
            Assert.Equal("確定", UIPageManager.Instance.GetPage<TutorialOKPage>().Description.text);
            Push(Scene.Content, "TutorialTargetPage", "Target");
            Frames(click, 3);
            Button go = UIPageManager.Instance.GetButtonID("GoButton").Button;
            // Once the target page is up, the mask is placed on GoButton, every other enabled
            // button on the page is switched off, and the hand effect is cloned under the page
            // manager.
            Assert.True(mask.gameObject.activeSelf);
            Assert.Same(go.gameObject, mask.Target);
            Assert.DoesNotContain(Scene.Content.LastPage.GetComponentsInChildren<Button>(true), b => b != go && b.enabled);
            Assert.NotNull(UIPageManager.Instance.transform.Find("Hand(Clone)"));
            Assert.False(click.Finished);
            go.onClick.Invoke();
            Assert.True(click.Finished);

            var drag = Enter(tutorial, new UITutorialDrag { ShowMessageBox = false, MessageText = "", TargetID = "0", EffectObject = new GameObject("Hand", true), EffectOffset = Vector3.zero });
            Frames(drag, 10);
            Assert.False(mask.gameObject.activeSelf);
            Menu.SwitchPage("EditTeamPage");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage.GetComponent<EditTeamPage>() != null, 300));
            Frames(drag, 3);
            TeamInfo team = Scene.Content.LastPage.GetComponent<EditTeamPage>().TeamUI.CurrentTeam;
            EditTeamItem item = UIPageManager.Instance.GetComponentsOnPages<EditTeamItem>().Single(i => i.Team == team);
            // TargetID "0" on a drag step names the first face of the current team's wheel item,
            // which the mask targets once the edit team page is idle.
            Assert.Same(item.HeroFace[0].gameObject, mask.Target);
            ulong first = team.GetMemberInfoBySlotIndex(0).GUID, second = team.GetMemberInfoBySlotIndex(1).GUID;

            // The player holds the first face, drags its copy onto the second and lets go.
            var face = item.HeroFace[0].GetComponent<LongPressDragDropClone>();
            var press = new PointerEventData(EventSystem.current);
            face.OnPointerDown(press);
            // Thirty frames between press and drag give the long press its time before the copy
            // can be dragged.
            Frames(drag, 30);
            face.OnDrag(press);
            face.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(110f, -10f) });
            // Moving the copy is not enough: the step finishes only on release, and by then slots
            // 0 and 1 have swapped their members.
            Assert.False(drag.Finished);
            face.OnPointerUp(press);
            Assert.True(drag.Finished);
            Assert.Equal(new[] { second, first }, new[] { 0, 1 }.Select(i => team.GetMemberInfoBySlotIndex(i).GUID));

            // A tap on a slot of the wheel: the face's drag source reports it.
            var tap = Enter(tutorial, new UITutorialClick { ShowMessageBox = false, MessageText = "", EffectObject = new FsmGameObject(), m_TargetType = UITutorialTargetType.TEAM_WHEEL_SLOT_NUMBER, TargetID = "1", EffectOffset = Vector3.zero });
            Frames(tap, 3);
            face = item.HeroFace[1].GetComponent<LongPressDragDropClone>();
            // A slot-number target of "1" switches dragging off on the second face, so a press and
            // release there count as a tap that finishes the step.
            Assert.False(face.EnableDrag);
            face.OnPointerDown(press);
            face.OnPointerUp(press);
            Assert.True(tap.Finished);

            Assert.True(Enter(tutorial, new UITutorialScriptControl { Control = UITutorialScriptControl.ControlType.SetTutorialIsDone }).Finished);
            Host.Frames(3);
            // Marking the tutorial done finishes at once; after three frames the mask is hidden
            // and the page manager no longer reports a running tutorial.
            Assert.False(mask.gameObject.activeSelf);
            Assert.False(UIPageManager.Instance.IsRunningTutorial);
            Object.Destroy(tutorial); // the graph's last state
            Push(Scene.Cover, "TutorialStartPage", "Start3");
            // Pushing the start page again starts no tutorial once the done mark is set.
            Assert.Empty(Running());
        }

        [Fact]
        public void TheLauncherEntersTheTutorialLevel()
        {
            TutorialLauncher.Play();
            // The launcher sends its request first; the game enters the level only after the
            // server's reply is handled on the next frame.
            Assert.Equal("Success", Reply());
            Host.Frame();
            Assert.Equal("GamePlay", Application.loadedLevelName);
            Assert.True(LevelSystem.Instance.IsTutorialLevel);
            Assert.Equal(TutorialLauncher.TutorialID, Player.EnteredLevel.ID);
            // The tutorial level's ID is recorded both as the player's entered level and on the
            // recovery manager.
            Assert.Equal(TutorialLauncher.TutorialID, GameRecoveryManager.Instance.EnterLevelID);
        }

        [Fact]
        public void TutorialStepsSwitchButtonsCheckThePlayerShowTheBubbleAndReport()
        {
            Push(Scene.Content, "TutorialTargetPage", "Target");
            Button go = UIPageManager.Instance.GetButtonID("GoButton").Button;
            var tutorial = new GameObject(TUTORIAL, typeof(PlayMakerFSM));

            Assert.True(Enter(tutorial, new UITutorialButtonsEnable { ButtonEnable = false }).Finished);
            // With buttons switched off, the step finishes at once, and the later message box's OK
            // is what turns them back on.
            Assert.False(go.enabled);

            BagInfo bag = BagSystem.Instance.BagInfoObject;
            var check = new UITutorialCheckPlayerState { RequiredGold = (int)bag.Gold, RequiredSoul = 0, RequiredCrystal = 0, RequiredBagItemID = 1 };
            // Gold equal to the bag's gold meets the requirement, and the required bag item's hero
            // GUID is then recorded as the only first item.
            Assert.True(Enter(tutorial, check).Finished);
            Assert.Equal(bag.HeroList.Single(h => h.ItemID == 1).GUID, Assert.Single(bag.FirstItemGUIDs));
            check = new UITutorialCheckPlayerState { RequiredGold = 0, RequiredSoul = 0, RequiredCrystal = (int)bag.Crystal + 1, RequiredBagItemID = 1 };
            Assert.False(Enter(tutorial, check).Finished);
            // One crystal more than the bag holds fails the check: the step stays unfinished and
            // its last event to the FSM is "No".
            Assert.Equal("No", tutorial.GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents.Last());

            var message = Enter(tutorial, new UITutorialMessageBox { MessageText = "id_ok", MessageBoxYOffset = 120f });
            Frames(message, 30);
            TutorialOKPage bubble = UIPageManager.Instance.GetPage<TutorialOKPage>();
            Assert.Equal("確定", bubble.Description.text);
            // The message box step waits for the bubble's OK rather than finishing after its
            // frames.
            Assert.False(message.Finished);
            bubble.OnOK();
            Assert.True(message.Finished);
            Assert.True(go.enabled);

            string logged = null;
            Application.LogCallback log = (text, trace, type) => logged = text;
            Application.logMessageReceived += log;
            // The analytics step only writes a log line, so the test listens on
            // Application.logMessageReceived just for the length of its OnEnter.
            Enter(tutorial, new UITutorialAnalytics { TutorialTypeObject = UITutorialAnalytics.TutorialType.UnlockSkill, StatusType = UITutorialAnalytics.Status.Complete });
            Application.logMessageReceived -= log;
            Assert.StartsWith("SeedMetrics TutorialSelection", logged);
            // The UnlockSkill type is expected to be logged under the name UpgradeSkill.
            Assert.Contains("Type: UpgradeSkill", logged);
            Assert.Contains("Status: Complete", logged);
        }
    }
}
