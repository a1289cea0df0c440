/*
 * Each test drives a generic PlayMaker action without a running state machine. It builds the
 * action, sets its fields and passes it through Enter, which attaches the action to this
 * instance's FSM owner and calls OnEnter. It then checks the stored variables, the scene objects,
 * the Finished flag, or the event names recorded on that FSM. Every Enter in one test shares that
 * FSM, so event assertions read one growing list in call order. Tests that destroy objects run
 * Host.Frame before checking, because Unity applies Object.Destroy at the end of a frame.
 */
using System.Collections.Generic;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The generic FSM actions, each entered as a PlayMaker state would.</summary>
    public partial class FsmActionTests : SceneTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own owner object
        /// and its own Fsm.
        /// </summary>
        private readonly PlayMakerFSM m_Fsm = new GameObject("FsmOwner").AddComponent<PlayMakerFSM>();

        /// <summary>
        /// Sets Fsm before OnEnter so events the action sends are recorded on m_Fsm.Fsm. Returns
        /// the same instance so one expression can build, enter and inspect an action.
        /// </summary>
        private T Enter<T>(T action) where T : FsmStateAction
        {
            action.Fsm = m_Fsm.Fsm;
            action.OnEnter();
            return action;
        }

        /// <summary>
        /// Adds a RectTransform at creation so UI actions find one. Passing false to SetParent
        /// keeps the local values, and a null parent leaves the object at the scene root.
        /// </summary>
        private static GameObject UIObject(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        [Fact]
        public void RandomVector3StoresAVectorInItsRange()
        {
            var action = new RandomVector3();
            // Only the Y range is set below, so the x check relies on the X range that Reset
            // leaves.
            action.Reset();
            action.StoreResult = new FsmVector3();
            // Equal bounds leave one possible value, so y must come out as exactly 5.
            action.MinY = 5f;
            action.MaxY = 5f;
            Enter(action);
            Vector3 v = action.StoreResult.Value;
            Assert.InRange(v.x, 0f, 1f);
            Assert.Equal(5f, v.y);
            Assert.True(action.Finished);
        }

        [Fact]
        public void GetNextRandomIntPicksEachIntOnceThenFinishes()
        {
            var action = new GetNextRandomInt();
            action.Reset();
            // A pool of 3 with 3 picks: each of the first three entries stores one value and sends
            // LoopEvent.
            action.PoolCount = 3;
            action.PickCount = 3;
            action.StoreResult = new FsmInt();
            action.LoopEvent = new FsmEvent("Loop");
            action.FinishedEvent = new FsmEvent("Done");
            // A set keeps only distinct values, so ending with {0, 1, 2} proves no value came
            // twice in the three picks.
            var picks = new HashSet<int>();
            for (int i = 0; i < 3; i++)
            {
                Enter(action);
                picks.Add(action.StoreResult.Value);
            }
            Assert.Equal(new HashSet<int> { 0, 1, 2 }, picks);
            Assert.Equal(new[] { "Loop", "Loop", "Loop" }, m_Fsm.Fsm.ReceivedEvents);

            // A fourth entry, after all three picks are used, sends FinishedEvent instead of
            // LoopEvent.
            Enter(action);
            Assert.Equal("Done", m_Fsm.Fsm.ReceivedEvents[3]);
        }

        [Fact]
        public void SetSizeDeltaSetsTheSizeOrZero()
        {
            GameObject page = UIObject("Page");
            // The first call sets the size explicitly.
            Enter(new SetSizeDelta { Page = page, vector = new Vector2(200f, 50f) });
            Assert.Equal(new Vector2(200f, 50f), page.GetComponent<RectTransform>().sizeDelta);

            // With vector left at its default, the same page's sizeDelta goes back to (0, 0), and
            // the action still finishes.
            SetSizeDelta noSize = Enter(new SetSizeDelta { Page = page });
            Assert.Equal(Vector2.zero, page.GetComponent<RectTransform>().sizeDelta);
            Assert.True(noSize.Finished);
        }

        [Fact]
        public void SetSiblingIndexMovesTheObject()
        {
            GameObject parent = UIObject("List");
            UIObject("A", parent.transform);
            UIObject("B", parent.transform);
            GameObject c = UIObject("C", parent.transform);

            // The children start in the order A, B, C. Moving C to index 0 gives C, A, B, so B
            // ends up at index 2.
            Enter(new SetSiblingIndex { GameObjectInstance = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = c }, Index = 0 });

            Assert.Equal("C", parent.transform.GetChild(0).name);
            Assert.Equal("B", parent.transform.GetChild(2).name);
        }

        [Fact]
        public void SetUIImageColorAndColorMultiplyChangeColours()
        {
            GameObject icon = UIObject("Icon");
            Image image = icon.AddComponent<Image>();
            Enter(new SetUIImageColor { GameObjectInstance = icon, Color = Color.red });
            Assert.Equal(Color.red, image.color);

            // Every channel, including alpha, is multiplied.
            var colour = new FsmColor { Value = new Color(1f, 0.5f, 0f, 1f) };
            // With EveryFrame set, OnEnter and OnUpdate each multiply once. Trace: red 1 × 0.5 ×
            // 0.5 = 0.25, green 0.5 × 0.25 = 0.125, alpha 1 × 0.25 = 0.25. The action stays
            // unfinished so it can keep running each frame.
            ColorMultiply multiply = Enter(new ColorMultiply { ColorVariable = colour, MultiplyBy = 0.5f, EveryFrame = true });
            multiply.OnUpdate();
            Assert.Equal(new Color(0.25f, 0.125f, 0f, 0.25f), colour.Value);
            Assert.False(multiply.Finished);
        }

        [Fact]
        public void RemoveObjectByNameRemovesFromTheTutorialListByDefault()
        {
            // Builds the TutorialObjectList/ObjectList hierarchy that the action falls back to
            // when ParentObject has no value.
            GameObject root = new GameObject("TutorialObjectList");
            GameObject list = new GameObject("ObjectList");
            list.transform.SetParent(root.transform);
            new GameObject("Arrow").transform.SetParent(list.transform);
            new GameObject("Arrow").transform.SetParent(list.transform);
            new GameObject("Hand").transform.SetParent(list.transform);

            // Three children match two names, yet one Arrow survives, so each name removes only
            // one child.
            Assert.True(Enter(new RemoveObjectByName { ParentObject = new FsmGameObject(), NameArray = new FsmString[] { "Arrow", "Hand" } }).Finished);
            // The destroy only takes effect after this frame.
            Host.Frame();
            Assert.Equal(1, list.transform.childCount);
            Assert.Equal("Arrow", list.transform.GetChild(0).name);

            // RemoveAll with no names clears every child of the given parent.
            Enter(new RemoveObjectByName { ParentObject = list, RemoveAll = true });
            Host.Frame();
            Assert.Equal(0, list.transform.childCount);
        }

        [Fact]
        public void ComponentLookupsStoreWhatTheyFind()
        {
            GameObject panel = UIObject("Panel");
            Image image = UIObject("Icon", panel.transform).AddComponent<Image>();

            // ObjectType tells the lookup which component type to find and store.
            var store = new FsmObject { ObjectType = typeof(Image) };
            // The search starts at the panel and finds the Image on its child Icon.
            Enter(new GetComponentInChildren { GameObjectInstance = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = panel }, StoreComponent = store });
            Assert.Same(image, store.Value);

            var owner = new FsmGameObject();
            Enter(new GetGameObjectInComponent { TargetComponent = image, Store = owner });
            Assert.Same(image.gameObject, owner.Value);
            // With the panel's Transform as the target, Store still holds the Icon set by the
            // previous call.
            Enter(new GetGameObjectInComponent { TargetComponent = panel.transform, Store = owner });
            Assert.Same(image.gameObject, owner.Value);

            // The first check gets a live component and sends NotNull. The second gets an empty
            // FsmObject and sends Null, so both names arrive in that order.
            Enter(new CheckComponentIsNull { TargetComponent = image, IsNull = new FsmEvent("Null"), IsNotNull = new FsmEvent("NotNull") });
            Enter(new CheckComponentIsNull { TargetComponent = new FsmObject(), IsNull = new FsmEvent("Null"), IsNotNull = new FsmEvent("NotNull") });
            Assert.Equal(new[] { "NotNull", "Null" }, m_Fsm.Fsm.ReceivedEvents);
        }

        [Fact]
        public void CallMethodCallsByNameAndStoresTheResult()
        {
            GameObject spawned = ObjectSpawnPoolManager.Instance.SpawnObject("Prefabs/Effects/Smoke");
            var recycled = new FsmBool();

            // The action calls RecycleObject on the pool manager by its name. It passes the
            // spawned object wrapped in an FsmVar and writes the method's bool result into
            // recycled.
            CallMethodEX call = Enter(new CallMethodEX
            {
                Behaviour = ObjectSpawnPoolManager.Instance,
                MethodName = "RecycleObject",
                Parameters = new[] { new FsmVar(new FsmGameObject { Value = spawned }) },
                StoreResult = new FsmVar(recycled),
            });

            Assert.True(recycled.Value);
            // A recycled pool object is deactivated, not destroyed.
            Assert.False(spawned.activeSelf);
            Assert.True(call.Finished);
        }

        [Fact]
        public void RecycleSpawnedObjectRecyclesOrDestroys()
        {
            GameObject spawned = ObjectSpawnPoolManager.Instance.SpawnObject("Prefabs/Effects/Smoke");
            var mine = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = spawned };
            // An object that came from the pool is recycled, which shows as deactivation.
            Assert.True(Enter(new RecycleSpawnedObject { RecycleObject = mine }).Finished);
            Assert.False(spawned.activeSelf);

            GameObject loose = new GameObject("Loose");
            // An object the pool never spawned is destroyed instead.
            Enter(new RecycleSpawnedObject { RecycleObject = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = loose } });
            Host.Frame();
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(loose == null);
        }

        [Fact]
        public void PopPageActionDestroysThePageAndStoresTheTaggedChild()
        {
            GameObject canvas = UIObject("Canvas");
            GameObject home = UIObject("Home", canvas.transform);
            home.tag = "UIPage";
            GameObject shop = UIObject("Shop", canvas.transform);
            shop.tag = "UIPage";
            var last = new FsmGameObject();

            // Popping Shop stores Home, the other child tagged UIPage, in storeResult.
            Enter(new PopPageAction { Canvas = canvas, Page = shop, tag = "UIPage", storeResult = last });
            Assert.Same(home, last.Value);
            // Shop is destroyed at the end of this frame, leaving Home as the canvas's only child.
            Host.Frame();
            Assert.True(shop == null);
            Assert.Equal(1, canvas.transform.childCount);
        }

        [Fact]
        public void SetRectTransformParentReparentsAndResetsRotation()
        {
            GameObject item = UIObject("Item");
            // The 45° tilt shows that the action resets rotation.
            item.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
            GameObject slot = UIObject("Slot");
            // Slot sits at x = 10 with no parent, so its local and world positions are the same.
            slot.transform.localPosition = new Vector3(10f, 0f, 0f);
            var target = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = item };

            // worldPositionStays keeps Item at world x = 0, so under Slot at x = 10 its local x
            // becomes −10. Rotation is reset to identity anyway.
            Enter(new SetRectTransformParentAction { gameObject = target, parent = slot, worldPositionStays = true });
            Assert.Same(slot.transform, item.transform.parent);
            Assert.Equal(new Vector3(-10f, 0f, 0f), item.transform.localPosition);
            Assert.Equal(Quaternion.identity, item.transform.localRotation);

            // An empty parent variable detaches Item to the scene root.
            Enter(new SetRectTransformParentAction { gameObject = target, parent = new FsmGameObject(), worldPositionStays = false });
            Assert.Null(item.transform.parent);
        }
    }
}
