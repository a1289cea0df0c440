/*
 * Runs the PlayMaker page actions without playing a state machine: each action is given the test's
 * FSM and has OnEnter called directly. The test then checks the page systems, tagged canvas
 * children or message boxes that the action changed. Enter also asserts that the action finished
 * inside OnEnter, which the push, switch, pop and message-box actions must do. ClearPagesAction is
 * driven by hand instead, because it finishes only after its close animation, over later updates.
 */
using System.Linq;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The page FSM actions, each entered as a PlayMaker state would.</summary>
    public class PageActionTests : SceneTest
    {
        private readonly PageScene m_Scene;
        /// <summary>
        /// A bare FSM on an object named Tutorial. Events sent by the actions are read back from
        /// its Fsm through ReceivedEvents.
        /// </summary>
        private readonly PlayMakerFSM m_Fsm;

        public PageActionTests()
        {
            m_Scene = new PageScene();
            m_Fsm = new GameObject("Tutorial").AddComponent<PlayMakerFSM>();
        }

        private T Enter<T>(T action) where T : FsmStateAction
        {
            action.Fsm = m_Fsm.Fsm;
            action.OnEnter();
            Assert.True(action.Finished);
            return action;
        }

        private static FsmVar[] Names(params string[] names)
        {
            // Wraps each name as an FsmString variable. The first name is the page prefab and the
            // optional second name is the pushed page's own name: ("ProbePage", "Second") shows as
            // "Second" in the stack, while ("ProbePage") shows as "ProbePage".
            return names.Select(n => new FsmVar(new FsmString { Value = n })).ToArray();
        }

        [Fact]
        public void PageSystemActionsQueuePushSwitchAndPop()
        {
            UIPageSystem cover = m_Scene.Cover;
            Enter(new PageSystemPushPageAction { Behaviour = cover, Parameters = Names("ProbePage"), HideLastFrame = true });
            Enter(new PageSystemPushPageAction { Behaviour = cover, Parameters = Names("ProbePage", "Second"), HideLastFrame = false });
            // Both pushes are accepted back to back, and the flag is still expected to be off
            // after them.
            Assert.False(cover.EnableQueuedTask);
            Assert.True(Host.RunUntil(() => cover.IsIdle, 300));
            // The dump lists the newest page first.
            Assert.Equal(new[] { "Second", "ProbePage" }, cover.DumpPageStack().Select(p => p.Value));
            // The first page stays active because the second push passed HideLastFrame as false.
            Assert.True(cover.transform.GetChild(0).gameObject.activeSelf);

            Enter(new PageSystemSwitchPageAction { Behaviour = cover, Parameters = Names("ProbePage", "Switched") });
            Enter(new PageSystemPopPageAction { Behaviour = cover });
            Assert.True(Host.RunUntil(() => cover.IsIdle, 300));
            // The switch leaves a single page in place of both, and the pop removes that page, so
            // the stack and the children end empty.
            Assert.Empty(cover.DumpPageStack());
            Assert.Equal(0, cover.transform.childCount);
            // Behaviour here is the FSM component rather than a page system, and the action must
            // still finish inside OnEnter.
            Enter(new PageSystemPopPageAction { Behaviour = m_Fsm });
        }

        [Fact]
        public void ClearPagesPlaysTheCloseAnimationThenRemovesTheTaggedPages()
        {
            GameObject canvas = PageScene.UI("TutorialCanvas", null);
            GameObject animated = PageScene.UI("Animated", canvas.transform);
            GameObject plain = PageScene.UI("Plain", canvas.transform);
            GameObject other = PageScene.UI("Other", canvas.transform);
            // Only animated and plain carry the page tag. other stays untagged and must survive
            // the clear.
            animated.tag = plain.tag = UIPageManager.PAGE_TAG;
            animated.AddComponent<Animation>();
            var clear = new ClearPagesAction { Canvas = canvas, AnimationName = "Close", tag = UIPageManager.PAGE_TAG, Fsm = m_Fsm.Fsm };
            clear.OnEnter();
            Host.Frame();
            // plain has no Animation, so it is gone after one frame. Unity's == reports a
            // destroyed object as null.
            Assert.True(plain == null);
            // Calls OnUpdate once per frame for at most 60 frames, stopping as soon as the action
            // reports finished.
            for (int i = 0; i < 60 && !clear.Finished; i++, Host.Frame()) clear.OnUpdate();
            Assert.True(clear.Finished);
            Assert.True(animated == null);
            Assert.False(other == null);
        }

        [Fact]
        public void DisplayMessageBoxSendsTheEventOfTheButtonClicked()
        {
            PageScene.Localize("id_tip", "Tap the hero");
            try
            {
                // With IsForTutorialUsed false, a regular box opens under MessageBoxCanvas, and
                // clicking its OK must send OKButtonEvent to the FSM.
                Enter(new DisplayMessageBox { MessageTitle = "id_tip", MessageText = "id_tip", IsForTutorialUsed = false, OKButtonEvent = new FsmEvent("OK") });
                GameObject box = m_Scene.Box;
                Assert.Equal("Tap the hero", PageScene.Text(box, "m_ContentText"));
                PageScene.Click(box, "m_OKButton");
                Assert.Equal(new[] { "OK" }, m_Fsm.Fsm.ReceivedEvents);

                GameObject list = PageScene.UI("TutorialObjectList", null);
                // An instance named MessageBox under a root object named TutorialObjectList is
                // where the following action is expected to write its tutorial text.
                GameObject tutorialBox = Object.Instantiate(Resources.Load<GameObject>(PathConfig.GAMEPLAY_PREFABS_PATH + "MessageBox"), list.transform);
                tutorialBox.name = "MessageBox";
                Enter(new DisplayMessageBox { MessageTitle = "id_tip", MessageText = "id_tip", MessageTypeObject = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE });
                Assert.Equal("Tap the hero", PageScene.Text(tutorialBox, "m_TutorialContentText"));
                // With IsDisplay false, the action hides that tutorial box instead of showing one.
                Enter(new DisplayMessageBox { IsDisplay = false });
                Assert.False(tutorialBox.GetComponent<MessageBoxComponent>().GetMessageBoxActive());
            }
            finally
            {
                // Done in finally because this class has no Dispose to clear the rows loaded
                // above.
                PageScene.Localize();
            }
        }
    }
}
