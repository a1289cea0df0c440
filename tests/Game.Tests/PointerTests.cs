/*
 * Calls the pointer handlers of the click, slide, long-press and drag components directly, with no
 * raycast, and checks the callbacks or scroll positions that result. At builds a single touch with
 * pointer id 0, one click and a position, and a test changes its delta or pointerPress where
 * needed. Each test creates its own UI objects, sets the callbacks and lets a frame pass before
 * the first input.
 */
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pointer events, as the EventSystem hands them to the CustomPointerEvent
    /// subclasses, turned into clicks, swipes, drags and long-press drags.</summary>
    public class PointerTests : SceneTest
    {
        private static PointerEventData At(float x, float y)
        {
            return new PointerEventData(EventSystem.current) { pointerId = 0, clickCount = 1, position = new Vector2(x, y) };
        }

        [Fact]
        public void ClickAndSlideDetectorsReportTapsAndSwipes()
        {
            GameObject face = PageScene.UI("Face", null);
            var detector = face.AddComponent<ClickDetector>();
            int clicks = 0, events = 0;
            GameObject source = null;
            detector.OnClick = e => clicks++;
            detector.OnSourceClick = (go, position) => source = go;
            Host.Frame();
            // This callback is set after the frame has run, and the tap must still reach it.
            detector.OnClickEvent = () => events++;

            PointerEventData tap = At(5f, 5f);
            tap.pointerPress = face;
            detector.OnPointerDown(tap);
            detector.OnPointerUp(tap);
            Assert.Equal(1, clicks);
            Assert.Equal(1, events);
            Assert.Same(face, source);
            // A press that leaves the object before its release is not a click, so the count stays
            // at 1.
            detector.OnPointerDown(tap);
            detector.OnPointerExit(tap);
            detector.OnPointerUp(tap);
            Assert.Equal(1, clicks);

            var slide = PageScene.UI("Team", null).AddComponent<UISlideDetector>();
            // The first swipe moves 20 across and 40 up and reports nothing. The second moves 60
            // across and reports a delta of (-60, 10).
            slide.MinSlideRange = 30f;
            Vector2 swiped = Vector2.zero;
            slide.OnSlice = e => swiped = e.delta;
            Host.Frame();
            slide.OnPointerDown(At(100f, 0f));
            slide.OnPointerUp(At(120f, 40f));
            Assert.Equal(Vector2.zero, swiped);
            slide.OnPointerDown(At(100f, 0f));
            slide.OnPointerUp(At(40f, 10f));
            Assert.Equal(new Vector2(-60f, 10f), swiped);
        }

        [Fact]
        public void LongPressDragsAHalfTransparentCloneAndATapClicks()
        {
            GameObject team = PageScene.UI("Team", null);
            GameObject face = PageScene.UI("Face", team.transform);
            ((RectTransform)face.transform).anchoredPosition = new Vector2(50f, 20f);
            var drag = face.AddComponent<LongPressDragDropClone>();
            Vector2 entered = Vector2.zero, left = Vector2.zero;
            drag.OnLongPressDragEnter = (position, source) => entered = position;
            drag.OnLongPressDragLeave = (position, source) => left = position;
            int taps = 0;
            drag.OnClickEvent = () => taps++;
            Host.Frame();

            // A quick press and release counts as a tap and makes no clone.
            drag.OnPointerDown(At(0f, 0f));
            drag.OnPointerUp(At(0f, 0f));
            Assert.Equal(1, taps);
            Assert.Null(drag.ClonedImage);

            drag.OnPointerDown(At(0f, 0f));
            // The press takes touch id 0 in UIPageManager, and the release must set it back to -1.
            Assert.Equal(0, UIPageManager.Instance.CurrentTouchID);
            // Held for 30 frames, the press becomes a long press. The clone sits under the face's
            // parent at half alpha, and the enter position is (60, 30), which is 10 right of and
            // 10 above the face's anchored (50, 20).
            Host.Frames(30);
            Image clone = drag.ClonedImage;
            Assert.Same(team.transform, clone.transform.parent);
            Assert.Equal(0.5f, clone.color.a);
            Assert.Equal(new Vector2(60f, 30f), entered);
            PointerEventData move = At(0f, 0f);
            // The first drag has a zero delta. The second moves by (20, -10), so the leave
            // position is (60, 30) + (20, -10) = (80, 20).
            drag.OnDrag(move);
            move.delta = new Vector2(20f, -10f);
            drag.OnDrag(move);
            drag.OnPointerUp(move);
            Assert.Equal(new Vector2(80f, 20f), left);
            // Releasing after a long-press drag does not count as a tap.
            Assert.Equal(1, taps);
            Assert.Equal(-1, UIPageManager.Instance.CurrentTouchID);
            Host.Frame();
            // The clone is removed one frame after the release.
            Assert.True(clone == null);
        }

        [Fact]
        public void DragDetectorScrollsItsList()
        {
            GameObject list = PageScene.UI("List", null);
            var scroll = list.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)PageScene.UI("Content", list.transform).transform;
            var detector = PageScene.UI("Row", scroll.content).AddComponent<DragDetector>();
            detector.ScrollRect = scroll;
            // Unrestricted movement means the scroll rect does not pull the content back, so a
            // 30-unit upward drag stays a 30 offset.
            scroll.movementType = ScrollRect.MovementType.Unrestricted;
            PointerEventData drag = At(0f, 0f);
            // The row's detector passes begin, drag and end on to its ScrollRect, so dragging the
            // row scrolls the list.
            detector.OnBeginDrag(drag);
            drag.delta = new Vector2(0f, 30f);
            detector.OnDrag(drag);
            detector.OnEndDrag(drag);
            Assert.Equal(30f, scroll.content.anchoredPosition.y);
        }
    }
}
