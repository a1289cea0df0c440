/*
 * Shows a long horizontal list with a fixed pool of item objects laid out in a grid. When the
 * content passes -2 or -1 item widths, ScrollNext or ScrollPrevious moves a whole column from one
 * end of the pool to the other, rebinds it through OnItemUpdate and resets the content x so the
 * view stays still. During a drag the ScrollRect is switched off and OnDrag moves the content
 * itself; OnEndDrag hands a fling back to the ScrollRect, whose value changes keep recycling.
 * Update plays one-item moves queued by GoToNext and GoToPrevious, or snaps to whole items. With
 * NoEnd the data column index wraps so the list repeats.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HorizontalInfiniteScrollWindow : InfiniteScrollWindow
	{
		/// <summary>
		/// Cell width from the grid, the unit for every threshold, snap and move below.
		/// </summary>
		private float m_ItemWidth;
		/// <summary>
		/// Whole item widths that fit in the viewport, capped at the data column count; 500 wide
		/// with 100 wide cells gives 5.
		/// </summary>
		private int m_VisiableColumns;
		/// <summary>
		/// Pooled columns: visible plus three spare, also capped at the data column count.
		/// </summary>
		private int m_TotalColumns;
		/// <summary>
		/// Number of data columns, rounded up; 7 items in 2 rows give 4.
		/// </summary>
		private int m_DataEndColumns;
		/// <summary>
		/// Content x at the previous value change, used only to tell the scroll direction.
		/// </summary>
		private float m_lastX;
		/// <summary>
		/// Data column shown by the first pooled column; in NoEnd mode it can go negative for a
		/// moment before it wraps.
		/// </summary>
		private int m_CurrentColumn;
		/// <summary>
		/// Content x tracked by hand while the ScrollRect is off during a drag.
		/// </summary>
		private float m_dragX;
		/// <summary>
		/// Canvas scale, dividing screen-pixel drag deltas into canvas units.
		/// </summary>
		private float m_ScaleFactor = 1f;
		/// <summary>
		/// Last drag delta after overscroll damping, turned into a fling velocity on release.
		/// </summary>
		private Vector2 m_LastDelta = Vector2.zero;
		/// <summary>
		/// Distance still to travel for a GoToNext or GoToPrevious move; a positive value moves the
		/// content right, and zero means idle.
		/// </summary>
		private float m_MoveDelta;
		
		public bool NoEnd;
		public float MoveSpeed = 1f;
		public int RowCount = 1;

		private GridLayoutGroup m_GridLayoutGroup;

		/// <summary>
		/// True from OnBeginDrag to OnEndDrag, the span in which the ScrollRect is switched off.
		/// </summary>
		public bool IsDragging
		{
			get
			{
				return !ScrollRect.enabled;
			}
		}

		/// <summary>
		/// Data column shown by the last pooled column.
		/// </summary>
		private int EndColumnIndex
		{
			get
			{
				return m_CurrentColumn + m_TotalColumns - 1;
			}
		}

		/// <summary>
		/// Fling speed multiplier; with 100 wide cells and 5 visible columns a release is capped at
		/// 2500 units per second.
		/// </summary>
		private float MaxScrollColumns
		{
			get
			{
				return m_VisiableColumns * 5;
			}
		}

		public int CurrentColumn
		{
			get
			{
				// Rounded item widths scrolled inside the pool: x = -160 with 100 wide cells gives
				// 2. This is added to the window start and wrapped once into the data range for
				// NoEnd.
				int localCol = (int)Mathf.Round(Mathf.Abs(ContentRect.anchoredPosition.x / m_ItemWidth));
				int currentColumn = m_CurrentColumn + Mathf.Clamp(localCol, 0, m_TotalColumns);
				if (currentColumn < 0)
				{
					currentColumn += m_DataEndColumns;
				}
				else if (currentColumn >= m_DataEndColumns)
				{
					currentColumn -= m_DataEndColumns;
				}
				return currentColumn;
			}
		}

		public override RectTransform ContentRect
		{
			get
			{
				// Built on demand: anchored to the left edge at full height, with a top-left
				// pivot, as wide as the viewport, and carrying the grid that lays out the pool.
				if (ScrollRect.content == null)
				{
					GameObject go = new GameObject("Content");
					go.transform.SetParent(transform);
					ScrollRect.content = go.AddComponent<RectTransform>();
					ScrollRect.content.anchorMin = Vector2.zero;
					ScrollRect.content.anchorMax = new Vector2(0, 1);
					ScrollRect.content.pivot = new Vector2(0, 1);
					ScrollRect.content.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 0);
					ScrollRect.content.anchoredPosition3D = Vector3.zero;
					ScrollRect.content.localRotation = Quaternion.identity;
					ScrollRect.content.localScale = Vector3.one;

					ScrollRect.content.gameObject.AddComponent<GridLayoutGroup>();
				}
				return ScrollRect.content;
			}
		}

		public GridLayoutGroup GridLayoutGroup
		{
			get
			{
				// Settings are applied only when the field is first filled. Fixed rows filled top
				// to bottom before the next column make child order match data order column by
				// column.
				if (m_GridLayoutGroup == null && ContentRect != null)
				{
					m_GridLayoutGroup = ContentRect.GetComponent<GridLayoutGroup>();
					if (m_GridLayoutGroup == null)
					{
						m_GridLayoutGroup = ContentRect.gameObject.AddComponent<GridLayoutGroup>();
					}

					m_GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
					m_GridLayoutGroup.constraintCount = RowCount;
					m_GridLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
					m_GridLayoutGroup.startAxis = GridLayoutGroup.Axis.Vertical;
					m_GridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;

					if (ItemTemplate != null)
					{
						RectTransform itemRectTransform = ItemTemplate.transform as RectTransform;
						if (itemRectTransform != null)
						{
							m_GridLayoutGroup.cellSize = itemRectTransform.sizeDelta;
						}

						// A LayoutElement that takes part in layout overrides the template size
						// with its minimum width and height.
						LayoutElement layoutElement = ItemTemplate.GetComponent<LayoutElement>();
						if (layoutElement != null && !layoutElement.ignoreLayout)
						{
							m_GridLayoutGroup.cellSize = new Vector2(layoutElement.minWidth, layoutElement.minHeight);
						}
					}
				}
				return m_GridLayoutGroup;
			}
		}

		void Update()
		{
			if (ScrollRect.enabled)
			{
				if (Mathf.Abs(m_MoveDelta) > float.Epsilon)
				{
					float delta = 0;
					if (m_MoveDelta > 0)
					{
						// Step of MoveSpeed item widths per second, signed to match the remaining
						// move.
						delta = MoveSpeed * m_ItemWidth * Time.deltaTime;
					}
					else
					{
						delta = -MoveSpeed * m_ItemWidth * Time.deltaTime;
					}

					float pasS = m_MoveDelta;
					m_MoveDelta -= delta;
					// On overshoot the step is cut to what was left. With -0.5 left and a step of
					// -1.6, the remainder becomes 1.1, so the step shrinks to -0.5 and the move
					// ends exactly.
					if ((pasS > 0 && m_MoveDelta < 0) || (pasS < 0 && m_MoveDelta > 0))
					{
						delta -= (0 - m_MoveDelta);
						m_MoveDelta = 0;
					}

					ContentRect.anchoredPosition += new Vector2(delta, 0);
				}
				else if (FixPositionToItem)
				{
					// Nearest whole item x; -130 with 100 wide cells snaps toward -100 at
					// FixSpeedAsItemSize item widths per second.
					float fixPosX = Mathf.Round(ContentRect.anchoredPosition.x / m_ItemWidth) * m_ItemWidth;
					ContentRect.anchoredPosition = new Vector2(Mathf.MoveTowards(ContentRect.anchoredPosition.x, fixPosX, m_ItemWidth * FixSpeedAsItemSize * Time.deltaTime), ContentRect.anchoredPosition.y);
				}
			}
		}

		public override void UpdateContentRectSize()
		{
			// Width follows the rounded-up column count of all children: 7 children in 2 rows give
			// 4 columns of cell plus spacing, plus one more spacing. It is never narrower than the
			// viewport.
			if (GridLayoutGroup != null && GridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
			{
				int col = 0;
				int row = GridLayoutGroup.constraintCount;
				if (ContentRect.childCount % row > 0)
				{
					col = ContentRect.childCount / row + 1;
				}
				else
				{
					col = ContentRect.childCount / row;
				}

				float width = (GridLayoutGroup.cellSize.x + GridLayoutGroup.spacing.x) * col + GridLayoutGroup.spacing.x;
				if (width < RectTransform.rect.width)
				{
					width = RectTransform.rect.width;
				}
				ContentRect.sizeDelta = new Vector2(width, ContentRect.sizeDelta.y);
			}
		}

		public override void Init(System.Collections.IList dataList, System.Action<int, GameObject> itemUpdateCallback)
		{
			DataList = dataList;
			// Elastic lets the wrapping list overscroll instead of stopping hard at the ends.
			if (NoEnd)
			{
				ScrollRect.movementType = ScrollRect.MovementType.Elastic;
			}
			if (DataList != null)
			{
				OnItemUpdate = itemUpdateCallback;
				ScrollRect.horizontal = true;
				ScrollRect.vertical = false;

				if (DataList.Count % GridLayoutGroup.constraintCount > 0)
				{
					m_DataEndColumns = DataList.Count / GridLayoutGroup.constraintCount + 1;
				}
				else
				{
					m_DataEndColumns = DataList.Count / GridLayoutGroup.constraintCount;
				}

				var canvas = GetComponentInParent<Canvas>();
				if (canvas != null)
				{
					m_ScaleFactor = canvas.scaleFactor;
				}
				m_ItemWidth = GridLayoutGroup.cellSize.x;
				m_VisiableColumns = Mathf.Clamp((int)(RectTransform.sizeDelta.x / m_ItemWidth), 0, m_DataEndColumns);

				m_TotalColumns = Mathf.Clamp(m_VisiableColumns + 3, 0, m_DataEndColumns);
				// Old items are destroyed and the window resets to the first data column at x
				// zero.
				ClearItems();
				m_CurrentColumn = 0;
				ContentRect.anchoredPosition = new Vector2(0, ContentRect.anchoredPosition.y);
				m_lastX = 0;
				// Items are created only for existing data and only when a callback is set, so a
				// short list gets fewer children than the pool size.
				int count = GridLayoutGroup.constraintCount * m_TotalColumns;
				for (int i = 0; i < count; i++)
				{
					if (OnItemUpdate != null && i < DataList.Count)
					{
						GameObject go = CreateItem();
						if (go != null)
						{
							OnItemUpdate(i, go);
						}
					}
				}
			}
		}

		public override void UpdateData(System.Collections.IList dataList)
		{
			DataList = dataList;
			if (DataList != null)
			{
				// Rebinds in place: child i maps to data index m_CurrentColumn × rows + i, and
				// children outside the data are hidden.
				for (int i = 0; i < ContentRect.childCount; i++)
				{
					var child = ContentRect.GetChild(i);
					var index = m_CurrentColumn * GridLayoutGroup.constraintCount + i;
					if (index > -1 && index < DataList.Count)
					{
						child.gameObject.SetActive(true);
						if (OnItemUpdate != null)
						{
							OnItemUpdate(index, child.gameObject);
						}
					}
					else
					{
						child.gameObject.SetActive(false);
					}
				}
			}
		}

		public override void GoToItem(int index)
		{
			if (DataList == null)
			{
				return;
			}
			// The column that holds the item, clamped so the window never starts past the last
			// full page of columns.
			int col = Mathf.Max(0, Mathf.Min(index / GridLayoutGroup.constraintCount, m_DataEndColumns - m_VisiableColumns));

			if (NoEnd)
			{//循环
			}
			else
			{
				// Near the start the window stays at column zero and the content shifts by col
				// columns.
				if (col < 2)
				{
					m_CurrentColumn = 0;
					ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * col, ContentRect.anchoredPosition.y);
				}
				else if (col < m_DataEndColumns - m_TotalColumns)
				{
					// In the middle the window starts one column before the target, which then
					// sits one item width in.
					m_CurrentColumn = Mathf.Clamp(col - 1, 0, m_DataEndColumns - m_TotalColumns);
					ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);
				}
				else
				{
					// Near the end the window is pinned to the last full pool. With 10 data
					// columns, 8 pooled and col 5, the window starts at 2 and x is -3 widths.
					m_CurrentColumn = Mathf.Clamp(col - 1, 0, m_DataEndColumns - m_TotalColumns);
					ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * (col - m_CurrentColumn), ContentRect.anchoredPosition.y);
				}

				// Children are rebound in order from the window's first data index until the pool
				// or the data runs out; visibility is not changed here.
				int i = 0;
				for (int j = m_CurrentColumn * GridLayoutGroup.constraintCount; j < DataList.Count; j++)
				{
					if (i < ContentRect.childCount)
					{
						Transform child = ContentRect.GetChild(i);
						if (OnItemUpdate != null)
						{
							OnItemUpdate(j, child.gameObject);
						}
						i++;
					}
					else
					{
						break;
					}
				}
			}
		}

		public void GoToNext()
		{
			if (DataList != null && DataList.Count > 1)
			{
				// A move is queued only when idle, and in snap mode without NoEnd only before the
				// matching end.
				if ((FixPositionToItem && ScrollRect.horizontalNormalizedPosition < 1f) || NoEnd)
				{
					if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
					{
						m_MoveDelta = -m_ItemWidth;
					}
				}
			}
		}

		public void GoToPrevious()
		{
			if (DataList != null && DataList.Count > 1)
			{
				if ((FixPositionToItem && ScrollRect.horizontalNormalizedPosition > 0f) || NoEnd)
				{
					if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
					{
						m_MoveDelta = m_ItemWidth;
					}
				}
			}
		}

		protected override bool ScrollPrevious()
		{
			if (DataList == null)
			{
				return false;
			}

			bool bChanged = false;
			if (m_CurrentColumn - 1 > -1)
			{
				m_CurrentColumn--;
				// The last pooled column moves to the front. Walking rows from last to first
				// leaves them in order, since each child goes before the one moved just before it.
				for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
				{
					var child = ContentRect.GetChild(ContentRect.childCount - 1);
					if (child != null)
					{
						child.SetAsFirstSibling();

						var dataIndex = m_CurrentColumn * GridLayoutGroup.constraintCount + i;
						if (dataIndex > -1)
						{
							child.gameObject.SetActive(true);
							if (OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, child.gameObject);
							}
						}
						else
						{
							child.gameObject.SetActive(false);
						}

					}
				}
				// The grid is recalculated now so the reordered children take their new cells
				// before x is reset.
				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				// Prepending a column moves the visible items one width right inside the content,
				// so x drops from just above -1 width to -2 widths to keep them in place.
				ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 2, ContentRect.anchoredPosition.y);
				bChanged = true;
			}
			else if (NoEnd && m_TotalColumns > 2)
			{
				m_CurrentColumn--;
				for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
				{
					var child = ContentRect.GetChild(ContentRect.childCount - 1);
					if (child != null)
					{
						child.SetAsFirstSibling();

						var dataIndex = m_CurrentColumn * GridLayoutGroup.constraintCount + i;

						if (m_CurrentColumn < 0)
						{
							// Before the start of the data, the index wraps to the matching item
							// of the wrapped column.
							dataIndex = (m_DataEndColumns + m_CurrentColumn) * GridLayoutGroup.constraintCount + i;
						}

						if (dataIndex > -1 && dataIndex < DataList.Count)
						{
							child.gameObject.SetActive(true);
							if (OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, child.gameObject);
							}
						}
						else
						{
							child.gameObject.SetActive(false);
						}
					}
				}
				// Once the whole window lies before column 0 it moves forward one data period;
				// with 6 data columns and 4 pooled, -4 becomes 2.
				if (EndColumnIndex < 0)
				{
					m_CurrentColumn = m_DataEndColumns - m_TotalColumns;
				}
				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 2, ContentRect.anchoredPosition.y);
				bChanged = true;
			}
			return bChanged;
		}

		protected override bool ScrollNext()
		{
			if (DataList == null)
			{
				return false;
			}
			bool bChanged = false;
			if (m_CurrentColumn + m_TotalColumns < m_DataEndColumns)
			{
				m_CurrentColumn++;
				for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
				{
					// The first pooled column moves to the end in row order and is bound to the
					// new last column; slots past the data in a part-filled last column are
					// hidden.
					var child = ContentRect.GetChild(0);
					if (child != null)
					{
						child.SetAsLastSibling();

						var dataIndex = EndColumnIndex * GridLayoutGroup.constraintCount + i;
						if (dataIndex < DataList.Count)
						{
							child.gameObject.SetActive(true);
							if (OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, child.gameObject);
							}
						}
						else
						{
							child.gameObject.SetActive(false);
						}
					}
				}
				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				// Removing a front column moves the view one width left inside the content, so x
				// goes from just below -2 widths to -1 width.
				ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);
				bChanged = true;
			}
			else if (NoEnd && m_TotalColumns > 2)
			{
				m_CurrentColumn++;
				for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
				{
					var child = ContentRect.GetChild(0);
					if (child != null)
					{
						child.SetAsLastSibling();

						var dataIndex = EndColumnIndex * GridLayoutGroup.constraintCount + i;
						if (EndColumnIndex >= m_DataEndColumns)
						{
							dataIndex = (EndColumnIndex - m_DataEndColumns) * GridLayoutGroup.constraintCount + i;
						}

						if (dataIndex < DataList.Count)
						{
							child.gameObject.SetActive(true);
							if (OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, child.gameObject);
							}
						}
						else
						{
							child.gameObject.SetActive(false);
						}
					}
				}

				// The window start wraps to 0 when it reaches the data column count, as 6 does
				// with 6 data columns.
				if ((EndColumnIndex - m_TotalColumns + 1) == m_DataEndColumns)
				{
					m_CurrentColumn = 0;
				}

				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);
				bChanged = true;
			}

			return bChanged;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			// Touching stops any fling still running.
			ScrollRect.velocity = Vector2.zero;
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			// Only this class moves the content while the ScrollRect is off; a queued button move
			// is cancelled and tracking starts from the current x.
			ScrollRect.enabled = false;
			m_MoveDelta = 0;
			m_dragX = ContentRect.anchoredPosition.x;
		}

		public override void OnDrag(PointerEventData eventData)
		{
			// Overscroll damps the drag by the overshoot: at normalized -0.1 with 8 pooled columns
			// the delta keeps 30 percent, and the fling later uses this damped delta.
			if (ScrollRect.horizontalNormalizedPosition < 0f)
			{
				eventData.delta = eventData.delta + eventData.delta * ScrollRect.horizontalNormalizedPosition * (m_TotalColumns - 1);
			}
			else if (ScrollRect.horizontalNormalizedPosition > 1f)
			{
				eventData.delta = eventData.delta - eventData.delta * (ScrollRect.horizontalNormalizedPosition - 1) * (m_TotalColumns - 1);
			}
			// Capped at one item width, so one event crosses at most one recycle threshold.
			m_dragX += (Mathf.Clamp(eventData.delta.x / m_ScaleFactor, -m_ItemWidth, m_ItemWidth));

			if (ScrollRect.movementType == ScrollRect.MovementType.Clamped)
			{
				m_dragX = Mathf.Clamp(m_dragX, -(ContentRect.sizeDelta.x - RectTransform.sizeDelta.x), 0f);
			}

			// The thresholds match OnValueChange. After a recycle m_dragX shifts by one width
			// instead of taking the reset x, which keeps the part of a width that the reset drops.
			if (eventData.delta.x < 0)
			{//left
				if (m_dragX < -m_ItemWidth * 2)
				{
					if (ScrollNext())
					{
						m_dragX -= (-m_ItemWidth * 1f);
					}
				}
			}
			else
			{//right
				if (m_dragX > -m_ItemWidth * 1)
				{
					if (ScrollPrevious())
					{
						m_dragX += (-m_ItemWidth * 1);
					}
				}
			}
			ContentRect.anchoredPosition = new Vector2(m_dragX, ContentRect.anchoredPosition.y);
			m_LastDelta = eventData.delta;
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			// Baseline so the first value change after release compares against the release point.
			m_lastX = ContentRect.anchoredPosition.x;
			ScrollRect.enabled = true;
			ScrollRect.OnEndDrag(eventData);
			// Without snapping the release becomes a fling, built from the last delta in canvas
			// units, capped at one width and multiplied by MaxScrollColumns. With snapping no
			// velocity is set, and Update settles on the nearest item.
			if (!FixPositionToItem)
			{
				var velocity = new Vector2(Mathf.Clamp(m_LastDelta.x / m_ScaleFactor, -m_ItemWidth, m_ItemWidth) * MaxScrollColumns, m_LastDelta.y);
				ScrollRect.velocity = velocity;
			}
			m_LastDelta = Vector2.zero;
		}

		/// <summary>
		/// Recycles during flings and elastic motion driven by the ScrollRect, using the direction
		/// since the last call and the same -2 and -1 width thresholds as OnDrag.
		/// </summary>
		public override void OnValueChange(Vector2 normalPosition)
		{
			float x = ContentRect.anchoredPosition.x;
			if (x < m_lastX)
			{
				if (x < -m_ItemWidth * 2)
				{
					ScrollNext();
				}
			}
			else if (x > m_lastX)
			{
				if (x > -m_ItemWidth * 1)
				{
					ScrollPrevious();
				}
			}
			// Outside the normalized 0..1 range a queued button move is dropped so it stops
			// pushing past the end.
			if (!NoEnd)
			{
				if (ScrollRect.horizontalNormalizedPosition < 0f || ScrollRect.horizontalNormalizedPosition > 1f)
				{
					m_MoveDelta = 0;
				}
			}
			// Read after any recycle, so the reset x becomes the new baseline.
			m_lastX = ContentRect.anchoredPosition.x;
		}
	}
}
