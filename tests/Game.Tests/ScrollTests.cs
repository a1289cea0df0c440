/*
 * Builds scroll windows of each kind in a UI page scene and checks their content sizes and scroll
 * positions. Window adds the component to a sized UI object, Template makes a fixed-size item, and
 * Simple fills a window with items and runs one frame so the layout can act. Fixed windows give
 * each item a full viewport; list and grid windows size their content from their items. Infinite
 * windows are bound to data with Bind, keep a small pool of items and rebind them while Drag feeds
 * them pointer events in the order an EventSystem would.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scroll windows.</summary>
    public class ScrollTests : SceneTest
    {
        private static T Window<T>(float width, float height) where T : Component
        {
            GameObject go = PageScene.UI(typeof(T).Name, null);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go.AddComponent<T>();
        }

        private static GameObject Template(float width, float height)
        {
            GameObject item = PageScene.AssetChild("Item");
            ((RectTransform)item.transform).sizeDelta = new Vector2(width, height);
            // The LayoutElement's minimum size is what a layout group reads, so each item keeps
            // this size inside the content.
            LayoutElement layout = item.AddComponent<LayoutElement>();
            layout.minWidth = width;
            layout.minHeight = height;
            return item;
        }

        private static T Simple<T>(float width, float height, int items) where T : ScrollWindow
        {
            T window = Window<T>(width, height);
            // The content is a child of the window and becomes the ScrollRect's content before any
            // item is created in it.
            window.ScrollRect.content = (RectTransform)PageScene.UI("Content", window.transform).transform;
            window.ItemTemplate = Template(100f, 50f);
            for (int i = 0; i < items; i++) Assert.NotNull(window.CreateItem());
            // One frame lets the layout and the window resize their content.
            Host.Frame();
            return window;
        }

        [Fact]
        public void FixedWindowShowsOneViewportPerItemAndSlidesToTheNext()
        {
            var window = Simple<FixedHorizontalScrollWindow>(300f, 200f, 3);
            // Each fixed item is stretched to the 300 × 200 viewport, so three items make content
            // 3 × 300 = 900 wide.
            Assert.Equal(new Vector2(300f, 200f), ((RectTransform)window.Items[2].transform).sizeDelta);
            Assert.Equal(900f, window.ContentRect.sizeDelta.x);
            Vector2 changed = Vector2.zero;
            window.OnPageIndexChanged = delta => changed = delta;

            // With 600 to scroll, item 2 sits at 600 / 600 = 1 and item 1 at 300 / 600 = 0.5.
            window.SetToItem(2);
            Assert.Equal(1f, window.ScrollRect.horizontalNormalizedPosition, 3);
            // Two left scrolls are asked for back to back, but the index ends at 1, so the second
            // is not applied while the first slide runs.
            window.ScrollLeftItem();
            window.ScrollLeftItem();
            Assert.Equal(1, window.CurrentItemIndex);
            Assert.True(Host.RunUntil(() => !window.IsPageChanging, 60));
            Assert.Equal(0.5f, window.ScrollRect.horizontalNormalizedPosition, 3);
            // A few frames later OnPageIndexChanged has reported −0.5 in x, the move from 1 to
            // 0.5.
            Host.Frames(5);
            Assert.Equal(-0.5f, changed.x, 3);

            var vertical = Simple<FixedVerticalScrollWindow>(300f, 200f, 3);
            // Three 200-high pages make 600 of content, and item 1 of 3 sits at 0.5.
            Assert.Equal(600f, vertical.ContentRect.sizeDelta.y);
            vertical.SetToItem(1);
            Assert.Equal(0.5f, vertical.ScrollRect.verticalNormalizedPosition, 3);
        }

        [Fact]
        public void ListWindowsSizeTheirContentAndGoToTheItem()
        {
            var vertical = Simple<VerticalScrollWindow>(300f, 120f, 5);
            // Five 50-high items make 5 × 50 = 250 of content.
            Assert.Equal(250f, vertical.ContentRect.sizeDelta.y);
            vertical.SetToItem(1);
            Assert.Equal(0.75f, vertical.ScrollRect.verticalNormalizedPosition, 3);

            var horizontal = Simple<HorizontalScrollWindow>(250f, 120f, 4);
            // Four 100-wide items make 400 of content, and the position is set to 0 even after
            // being put at the far end.
            Assert.Equal(400f, horizontal.ContentRect.sizeDelta.x);
            horizontal.ScrollRect.horizontalNormalizedPosition = 1f;
            horizontal.SetToItem(3);
            Assert.Equal(0f, horizontal.ScrollRect.horizontalNormalizedPosition, 3);

            GridScrollWindow grid = Window<GridScrollWindow>(300f, 200f);
            grid.ScrollRect.content = (RectTransform)PageScene.UI("Content", grid.transform).transform;
            GridLayoutGroup cells = grid.ContentRect.gameObject.AddComponent<GridLayoutGroup>();
            cells.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            cells.constraintCount = 3;
            cells.cellSize = new Vector2(100f, 100f);
            grid.ItemTemplate = Template(100f, 100f);
            for (int i = 0; i < 7; i++) grid.CreateItem();
            Host.Frame();
            // Seven cells in three fixed columns take three rows: 3 × 100 = 300 high.
            Assert.Equal(300f, grid.ContentRect.sizeDelta.y);
            grid.SetToItem(6);
            Assert.Equal(new Vector2(0f, 1f), grid.ScrollRect.normalizedPosition);
        }

        [Fact]
        public void AResizeCutOffByHidingTheWindowIsDoneOnceItIsShownAgain()
        {
            // A page hidden and shown again in the frame its list changed.
            var vertical = Simple<VerticalScrollWindow>(300f, 120f, 5);
            // A sixth item is added and the window is hidden and shown in the same frame. After
            // the next frame the content is 6 × 50 = 300.
            vertical.CreateItem();
            vertical.gameObject.SetActive(false);
            vertical.gameObject.SetActive(true);
            Host.Frame();
            Assert.Equal(300f, vertical.ContentRect.sizeDelta.y);

            var infinite = Window<VerticalInfiniteScrollWindow>(300f, 300f);
            Bind(infinite, 50);
            // Rebound to two 100-high rows after the same hide and show, the content reads 300,
            // the viewport height, rather than the rows' 200.
            Assert.NotEqual(300f, infinite.ContentRect.sizeDelta.y);
            infinite.Init(Enumerable.Range(0, 2).ToList(), (index, item) => { });
            infinite.gameObject.SetActive(false);
            infinite.gameObject.SetActive(true);
            Host.Frame();
            Assert.Equal(300f, infinite.ContentRect.sizeDelta.y);
        }

        private static Dictionary<GameObject, int> Bind<T>(T window, int count) where T : InfiniteScrollWindow
        {
            var shown = new Dictionary<GameObject, int>();
            window.ItemTemplate = Template(100f, 100f);
            // FixPositionToItem is set before Init. The callback records which data index each
            // pooled item shows, so the map keeps one entry per pooled object.
            window.FixPositionToItem = true;
            window.Init(Enumerable.Range(0, count).ToList(), (index, item) => shown[item] = index);
            Host.Frame();
            return shown;
        }

        private static int[] Shown(InfiniteScrollWindow window, Dictionary<GameObject, int> shown)
        {
            // Reads the data index of each content child in sibling order.
            return Enumerable.Range(0, window.ContentRect.childCount).Select(i => shown[window.ContentRect.GetChild(i).gameObject]).ToArray();
        }

        /// <summary>A drag as the EventSystem hands it to the object under the pointer.</summary>
        private static void Drag(UnityEngine.EventSystems.IEventSystemHandler target, Vector2 step, int steps)
        {
            var data = new UnityEngine.EventSystems.PointerEventData(null);
            ((UnityEngine.EventSystems.IPointerDownHandler)target).OnPointerDown(data);
            ((UnityEngine.EventSystems.IBeginDragHandler)target).OnBeginDrag(data);
            // Every OnDrag gets the same data object with the step as its delta. Pointer up is
            // sent only when the target handles it, and always before end drag.
            for (int i = 0; i < steps; i++)
            {
                data.delta = step;
                ((UnityEngine.EventSystems.IDragHandler)target).OnDrag(data);
            }
            (target as UnityEngine.EventSystems.IPointerUpHandler)?.OnPointerUp(data);
            ((UnityEngine.EventSystems.IEndDragHandler)target).OnEndDrag(data);
        }

        [Fact]
        public void InfiniteWindowsRecycleTheirItemsWhileDraggedAndGoToTheItem()
        {
            var vertical = Window<VerticalInfiniteScrollWindow>(300f, 300f);
            Dictionary<GameObject, int> rows = Bind(vertical, 50);
            // A 300-high window of 100-high rows pools five objects, showing rows 0 to 4.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Shown(vertical, rows));
            var translator = vertical.ContentRect.GetChild(1).gameObject.AddComponent<DragTranslator>();
            translator.InfiniteScrollWindow = vertical;
            translator.ScrollRect = vertical.ScrollRect;
            Host.Frame();
            // Dragging a row through its translator scrolls the window: the pool now shows rows 2
            // to 6 and still has only five objects.
            Drag(translator, new Vector2(0f, 50f), 8);
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Shown(vertical, rows));
            Assert.Equal(5, rows.Count);
            // The ScrollRect is enabled once the drag has ended.
            Assert.True(vertical.ScrollRect.enabled);
            vertical.GoToItem(0);
            Host.Frame();
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Shown(vertical, rows));
            Assert.Equal(0f, vertical.ContentRect.anchoredPosition.y);
            // A row past the pooled rows, too, starts the window at the top.
            Drag(translator, new Vector2(0f, 50f), 8);
            vertical.GoToItem(30);
            Host.Frame();
            Assert.Equal(new[] { 30, 31, 32, 33, 34 }, Shown(vertical, rows));
            Assert.Equal(0f, vertical.ContentRect.anchoredPosition.y);
            // Fewer data rows than the window shows (a filtered bag) start at the first row.
            vertical.UpdateData(Enumerable.Range(0, 2).ToList());
            vertical.GoToItem(0);
            Assert.Equal(new[] { 0, 1 }, Shown(vertical, rows).Take(2));

            var horizontal = Window<HorizontalInfiniteScrollWindow>(300f, 100f);
            Dictionary<GameObject, int> columns = Bind(horizontal, 20);
            // A 300-wide window of 100-wide columns pools six, showing 0 to 5. Eight left steps of
            // 50 move them to 2 to 7.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Shown(horizontal, columns));
            Drag(horizontal, new Vector2(-50f, 0f), 8);
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Shown(horizontal, columns));
            // Going to column 10 shows 9 to 14, starting one column before it. The content is at
            // −100, one column width, and CurrentColumn reads 10.
            horizontal.GoToItem(10);
            Assert.Equal(new[] { 9, 10, 11, 12, 13, 14 }, Shown(horizontal, columns));
            Assert.Equal(-100f, horizontal.ContentRect.anchoredPosition.x);
            Assert.Equal(10, horizontal.CurrentColumn);
        }
    }
}
