/*
 * Tests the remaining FSM actions. Each is entered through Enter, and actions that run over time
 * are stepped with UpdateUntilFinished, which advances the host one frame before each OnUpdate.
 * The game-setting actions are checked against the delta times of GamePlaySettings. The Spine
 * actions are checked against a SkeletonAnimation's colour, a bone's world position and the end of
 * an animation. The tutorial actions are checked against what they clone or create under the
 * ObjectList from TutorialObjectList, and the curve actions against positions sampled frame by
 * frame.
 */
using System.Collections.Generic;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The remaining actions: game settings, Spine, cloned and animated tutorial images, curves.</summary>
    public partial class FsmActionTests
    {
        /// <summary>Runs the action's updates, a frame each, until it finishes.</summary>
        private static int UpdateUntilFinished(FsmStateAction action, int maxFrames = 300)
        {
            // Counts frames until the action finishes or maxFrames is reached. Reaching the limit
            // returns maxFrames rather than failing, so callers bound the result with InRange.
            int frames = 0;
            for (; !action.Finished && frames < maxFrames; frames++)
            {
                Host.Frame();
                action.OnUpdate();
            }
            return frames;
        }

        private static GameObject TutorialObjectList()
        {
            // The tutorial actions below place what they make under this RectTransform child of a
            // TutorialObjectList root.
            var list = new GameObject("ObjectList", typeof(RectTransform));
            list.transform.SetParent(new GameObject("TutorialObjectList").transform);
            return list;
        }

        [Fact]
        public void GameSettingActionsSetAndReadTheBattleSwitches()
        {
            GamePlaySettings settings = GamePlaySettings.Instance;
            // Reset, then one frame, gives the actions a known start.
            settings.Reset();
            Host.Frame();
            var group = new SetGroupGameSetting();
            // Each public field of the group action gets its own FsmBool, which starts false, so
            // only the two set to true below switch anything on.
            foreach (var field in typeof(SetGroupGameSetting).GetFields()) field.SetValue(group, new FsmBool());
            group.IsATBPaused.Value = group.IsWheelRotationEnabled.Value = true;
            Assert.True(Enter(group).Finished);
            // The ATB stops on its own input, the game goes on.
            Assert.False(settings.IsGamePaused);
            Assert.Equal(0f, settings.GetHeroATBDeltaTime());
            Assert.Equal(0f, settings.GetMonsterATBDeltaTime());
            Assert.True(settings.GetGemCDDeltaTime() > 0f);
            // IsTargetEnabled was among the fields left false by the group.
            Assert.False(settings.IsTargetEnabled);

            // SetGameSetting changes one switch at a time. Wheel rotation is turned off, then the
            // ATB is unpaused and paused again, and the hero ATB delta follows each change.
            Assert.True(Enter(new SetGameSetting { Setting = SetGameSetting.GameSetting.IsWheelRotationEnabled, IsEnabled = false }).Finished);
            Enter(new SetGameSetting { Setting = SetGameSetting.GameSetting.IsATBPaused, IsEnabled = false });
            Assert.True(settings.GetHeroATBDeltaTime() > 0f);
            Enter(new SetGameSetting { Setting = SetGameSetting.GameSetting.IsATBPaused, IsEnabled = true });
            Assert.Equal(0f, settings.GetHeroATBDeltaTime());

            var stored = new FsmBool { Value = true };
            // The stored value starts true, so reading false proves that GetGameSetting wrote into
            // it.
            Assert.True(Enter(new GetGameSetting { Setting = GetGameSetting.GameSetting.IsWheelRotationEnabled, StoreResult = new FsmVar(stored) }).Finished);
            Assert.False(stored.Value);
            // The trigger time is read with a WheelTriggerComponent in the scene, and with a new
            // one it reads 1.
            new GameObject("WheelTrigger").AddComponent<WheelTriggerComponent>();
            var cd = new FsmFloat();
            Enter(new GetGameSetting { Setting = GetGameSetting.GameSetting.WheelTriggerTime, StoreResult = new FsmVar(cd) });
            Assert.Equal(1f, cd.Value);
        }

        [Fact]
        public void SpineActionsColourTheSkeletonReadABoneAndWaitForTheAnimation()
        {
            var unit = new GameObject("Unit");
            var spine = new GameObject("Spine").AddComponent<SkeletonAnimation>();
            spine.transform.SetParent(unit.transform);
            var owner = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = unit };
            var result = new FsmBool();
            // EveryFrame keeps the action running, so a later alpha change is applied on OnUpdate.
            // IsChild makes the action look for the skeleton on the unit's child.
            var alpha = Enter(new SetSkeletonAlpha { GameObjectInstance = owner, Alpha = 0.25f, IsChild = true, EveryFrame = true, StoreResult = result });
            Assert.Equal(0.25f, spine.skeleton.A);
            alpha.Alpha.Value = 0.5f;
            alpha.OnUpdate();
            Assert.Equal(0.5f, spine.skeleton.A);
            Assert.True(result.Value);
            Assert.False(alpha.Finished);

            // The owner now names the Spine object itself.
            owner.GameObject = spine.gameObject;
            Assert.True(Enter(new SetSkeletonColor { GameObjectInstance = owner, ColorVariable = new Color(1f, 0f, 0.5f, 0.75f) }).Finished);
            Assert.Equal(0f, spine.skeleton.G);
            Assert.Equal(0.75f, spine.skeleton.A);

            new GameObject("SpawnRoot");
            spine.transform.position = new Vector3(10f, 0f, 0f);
            // The bone's world position is added to the Spine object's position and Z is taken
            // from the action: (10, 0, 0) plus (1, 2) gives (11, 2, −1).
            spine.skeleton.FindBone("head").WorldX = 1f;
            spine.skeleton.FindBone("head").WorldY = 2f;
            var point = new FsmVector3();
            Assert.True(Enter(new GetBonePosition { GameObjectInstance = spine.gameObject, BoneName = "head", Z = -1f, Vector = point }).Finished);
            Assert.Equal(new Vector3(11f, 2f, -1f), point.Value);

            spine.state.SetAnimation(0, "attack", false);
            var complete = Enter(new SpineOnComplete { GameObjectInstance = owner, FinishEvent = new FsmEvent("Attacked") });
            // The attack is not over after 20 frames but is over after 35. Playing it a second
            // time sends no further event, so the FSM holds a single Attacked.
            Host.Frames(20);
            Assert.False(complete.Finished);
            Host.Frames(15);
            Assert.True(complete.Finished);
            spine.state.SetAnimation(0, "attack", false);
            Host.Frames(35);
            Assert.Equal(new[] { "Attacked" }, m_Fsm.Fsm.ReceivedEvents);
        }

        [Fact]
        public void TutorialImagesAreClonedOrShownInTheTutorialObjectList()
        {
            GameObject list = TutorialObjectList();
            var button = new GameObject("Button", typeof(RectTransform));
            button.transform.SetParent(new GameObject("Page").transform);
            button.transform.position = new Vector3(5f, 6f, 0f);
            button.AddComponent<Image>().color = Color.red;
            var label = new GameObject("Label", typeof(RectTransform));
            label.transform.SetParent(button.transform);
            label.AddComponent<Text>().text = "Go";
            var hidden = new GameObject("Hidden", typeof(RectTransform));
            hidden.transform.SetParent(button.transform);
            hidden.SetActive(false);

            var clone = new CloneRenderableGameObject();
            clone.Reset();
            clone.ObjectPath = "Page/Button";
            clone.ObjectName = "ButtonCopy";
            clone.StoreResult = new FsmGameObject();
            // The clone goes under the ObjectList with the new name, keeps the position, the image
            // colour and the active children, and leaves out the inactive child.
            Assert.True(Enter(clone).Finished);
            GameObject copy = clone.StoreResult.Value;
            Assert.Same(list.transform, copy.transform.parent);
            Assert.Equal("ButtonCopy", copy.name);
            Assert.Equal(new Vector3(5f, 6f, 0f), copy.transform.position);
            Assert.Equal(Color.red, copy.GetComponent<Image>().color);
            Assert.Equal("Go", copy.transform.Find("Label").GetComponent<Text>().text);
            Assert.Null(copy.transform.Find("Hidden"));

            var sprite = Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), Vector2.zero);
            var controller = new RuntimeAnimatorController();
            // With an empty ParentObject, the object is made under the ObjectList at the given
            // local position. Its Image child is sized to the sprite's 64 × 32 and has an Animator
            // with the given controller.
            var shown = Enter(new DisplayImageWithAnimation { ParentObject = new FsmGameObject(), ObjectName = "Arrow", SpriteObject = sprite, Position = new Vector3(1f, 2f, 0f), Pivot = new Vector2(0f, 1f), ControllerObject = controller });
            Assert.True(shown.Finished);
            Transform arrow = list.transform.Find("Arrow");
            Assert.Equal(new Vector3(1f, 2f, 0f), arrow.localPosition);
            var image = arrow.Find("Image");
            Assert.Equal(new Vector2(64f, 32f), ((RectTransform)image).sizeDelta);
            Assert.Same(controller, image.GetComponent<Animator>().runtimeAnimatorController);
        }

        [Fact]
        public void CurvesRunFromTheStartToTheEndOverTheirTimeThenFinish()
        {
            GameObject list = TutorialObjectList();
            var sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            // The path runs from 0 to (100, 0, 0) and bends toward a control point at height 100.
            // On a quadratic Bézier the midpoint height is 0.25·0 + 0.5·100 + 0.25·0 = 50, so a
            // sample above 40 shows the bend.
            var path = Enter(new DisplayImageWithBezierPath
            {
                ParentObject = new FsmGameObject(), ObjectName = "Finger", SpriteObject = sprite, StartPosition = Vector3.zero,
                TargetPosition = new Vector3(100f, 0f, 0f), ControlPoints = new FsmVector3[] { new Vector3(50f, 100f, 0f) }, Duration = 1f,
            });
            Transform finger = list.transform.Find("Finger");
            var heights = new List<float>();
            for (int i = 0; i < 15; i++)
            {
                Host.Frame();
                path.OnUpdate();
                heights.Add(finger.localPosition.y);
            }
            Assert.Contains(heights, y => y > 40f);
            // Finishing takes 10 to 25 more frames and leaves the image exactly at the target.
            Assert.InRange(UpdateUntilFinished(path), 10, 25);
            Assert.Equal(new Vector3(100f, 0f, 0f), finger.localPosition);

            // With EveryFrame set, the first OnUpdate still stores the start point. The action
            // finishes within 14 to 17 frames, exactly on Vector3To.
            var curve = Enter(new BezierCurveAction { Vector3From = Vector3.zero, Vector3To = new Vector3(0f, 0f, 10f), Time = 0.5f, ControlPoints = new FsmVector3[0], StoreResult = new FsmVector3(), EveryFrame = true });
            curve.OnUpdate();
            Assert.Equal(Vector3.zero, curve.StoreResult.Value);
            Assert.InRange(UpdateUntilFinished(curve), 14, 17);
            Assert.Equal(new Vector3(0f, 0f, 10f), curve.StoreResult.Value);

            // Not every frame: the curve is sampled once, at its start, and the action finishes.
            var once = Enter(new BezierCurveAction { Vector3From = new Vector3(1f, 2f, 3f), Vector3To = new Vector3(0f, 0f, 10f), Time = 0.5f, ControlPoints = new FsmVector3[0], StoreResult = new FsmVector3() });
            Assert.True(once.Finished);
            Assert.Equal(new Vector3(1f, 2f, 3f), once.StoreResult.Value);
        }
    }
}
