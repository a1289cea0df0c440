/*
 * Implements a vertically scrolling grid that recycles a fixed pool of item objects over a
 * possibly much longer data list. Init sizes the pool to the visible rows plus buffer rows and
 * fills it. When the content moves past row-height thresholds, ScrollNext and ScrollPrevious move
 * a whole row of children to the other end, rebind them through the item update callback, and
 * reset the content offset. Dragging is handled manually with the ScrollRect disabled, and inertia
 * is handed back to the ScrollRect on release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{

	public class VerticalInfiniteScrollWindow : InfiniteScrollWindow 
	{
		/// <summary>
		/// Height of one row including vertical spacing; every threshold and snap step below is a
		/// multiple of it.
		/// </summary>
		float m_ItemHeight;
		int m_VisiableRows = 0;
		int m_TotalRows = 0;
		/// <summary>
		/// Number of data rows, with a partial last row rounded up: 7 items in 3 columns gives 3.
		/// </summary>
		int m_DataEndRow = 0;
		float m_LastY;
		int m_CurrentRow = 0;
		float m_DragY;

		/// <summary>
		/// Data row bound to the last pooled row; with m_CurrentRow at 2 and 6 pooled rows this is
		/// 7.
		/// </summary>
		int EndRowIndex {
			get {
				return m_CurrentRow + m_TotalRows - 1;
			}
		}

		float MaxScrollRows {
			get {
				return m_VisiableRows * 5f;
			}
		}
		
		public GameObject UpArrow;
		public GameObject DownArrow;

		public override RectTransform ContentRect 
		{
			get 
			{
				// When the ScrollRect has no content, creates a top-anchored, full-width content
				// object with a grid layout, starting it as tall as this window.
				if (ScrollRect.content == null) 
				{
					GameObject go = new GameObject("Content");
					go.transform.SetParent(transform);
					ScrollRect.content = go.AddComponent<RectTransform>();
					ScrollRect.content.anchorMin = new Vector2(0, 1);
					ScrollRect.content.anchorMax = Vector2.one;
					ScrollRect.content.pivot = new Vector2(.5f, 1f);
					ScrollRect.content.sizeDelta = new Vector2(0, RectTransform.sizeDelta.y);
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
				if(m_GridLayoutGroup == null && ContentRect != null)
				{
					m_GridLayoutGroup = ContentRect.GetComponent<GridLayoutGroup>();
					if(m_GridLayoutGroup == null)
					{
						m_GridLayoutGroup = ContentRect.gameObject.AddComponent<GridLayoutGroup>();			
					}
					
					m_GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
					m_GridLayoutGroup.constraintCount = ColumnCount;
					m_GridLayoutGroup.childAlignment = TextAnchor.UpperCenter;
					m_GridLayoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
					m_GridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
					
					if(ItemTemplate != null)
					{
						var rectTransform = ItemTemplate.transform as RectTransform;
						if(rectTransform != null)
						{
							m_GridLayoutGroup.cellSize = rectTransform.sizeDelta;
						}
						
						var layoutElement = ItemTemplate.GetComponent<LayoutElement>();
						// A layout element that takes part in layout overrides the template's rect
						// size with its minimum width and height.
						if(layoutElement != null && layoutElement.ignoreLayout == false)
						{
							m_GridLayoutGroup.cellSize = new Vector2(layoutElement.minWidth,layoutElement.minHeight);
						}
					}
				}
				return m_GridLayoutGroup;
			}
		}
		private GridLayoutGroup m_GridLayoutGroup;

		public bool IsContentRectBigger
		{
			get
			{
				return RectTransform != null ? (ContentRect.sizeDelta.y > RectTransform.sizeDelta.y) : false;
			}
		}

		private float m_ScaleFactor = 1.0f;

		private Vector2 m_LastDelta = Vector2.zero;

		void Update()
		{
			if(FixPositionToItem && ScrollRect.enabled == true)
			{
				// The snap target is the nearest multiple of the row height; for example, with
				// 100-unit rows a y of 140 moves toward 100 at FixSpeedAsItemSize rows per second.
				float y = Mathf.Round(ContentRect.anchoredPosition.y / m_ItemHeight)*m_ItemHeight;				
				ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, 
				                          Mathf.MoveTowards(ContentRect.anchoredPosition.y, y, m_ItemHeight * FixSpeedAsItemSize * Time.deltaTime));
			}

			if(UpArrow != null)
			{
				// The up arrow shows when the view is not at the top (normalized position 1), and
				// the down arrow when it is not at the bottom (0).
				UpArrow.SetActive(IsContentRectBigger && ScrollRect.verticalNormalizedPosition < 1f);
			}
			
			if(DownArrow != null)
			{
				DownArrow.SetActive(IsContentRectBigger && ScrollRect.verticalNormalizedPosition > 0);
			}
		}

		public int ColumnCount = 1;
		public int ColumnBufferLines = 2;


		public override void UpdateContentRectSize()
		{
			if(GridLayoutGroup != null && GridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
			{
				int lineCount = 0;
				int columns = GridLayoutGroup.constraintCount;
				
				// Rounds the child count up to whole rows; the height adds spacing per row plus
				// one extra spacing and is never less than the window height.
				if(ContentRect.childCount % columns > 0)
				{
					lineCount = (ContentRect.childCount / columns) + 1;
				}
				else
				{
					lineCount = ContentRect.childCount / columns;
				}
				
				float height = (GridLayoutGroup.cellSize.y + GridLayoutGroup.spacing.y) * lineCount + GridLayoutGroup.spacing.y;
				if(height < RectTransform.rect.height)
				{
					height = RectTransform.rect.height;
				}
				ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, height);
			}
		}
		
		public override void Init(System.Collections.IList dataList, Action<int, GameObject> itemUpdateCallback)
		{
			DataList = dataList;
			OnItemUpdate = itemUpdateCallback;
			
			ScrollRect.horizontal = false;
			ScrollRect.vertical = true;
			
			if (DataList.Count % GridLayoutGroup.constraintCount > 0)
			{
				m_DataEndRow = (DataList.Count / GridLayoutGroup.constraintCount) + 1;
			}
			else
			{
				m_DataEndRow = (DataList.Count / GridLayoutGroup.constraintCount);
			}
			
			var canvas = GetComponentInParent<Canvas>();
			if (canvas != null)
			{
				m_ScaleFactor = canvas.scaleFactor;
			}

			m_ItemHeight = GridLayoutGroup.cellSize.y + GridLayoutGroup.spacing.y;
			
			// Visible rows are the window height in rows rounded up, capped by the data rows; a
			// 450-unit window with 100-unit rows gives 5, and with ColumnBufferLines 2 the pool
			// holds 7 rows.
			m_VisiableRows = Mathf.Clamp((int)Mathf.Ceil(RectTransform.sizeDelta.y / m_ItemHeight), 0, m_DataEndRow);
			
			m_TotalRows = Mathf.Clamp(m_VisiableRows + ColumnBufferLines, 0, m_DataEndRow);
			
			ClearItems();
			m_CurrentRow = 0;
			ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, 0);
			m_LastY = 0;
			
			var totalItems = Mathf.Clamp(GridLayoutGroup.constraintCount * m_TotalRows, 0, DataList.Count-1);
			totalItems = GridLayoutGroup.constraintCount * m_TotalRows;
			for (int i = 0; i < totalItems; i++) 
			{
				if(OnItemUpdate != null && i < DataList.Count)
				{
					var itemObj = CreateItem();		
					if(itemObj != null)
					{
						OnItemUpdate(i, itemObj);
					}
				}
			}
		}
		
		public override void UpdateData(IList dataList)
		{
			DataList = dataList;
			if (DataList.Count % GridLayoutGroup.constraintCount > 0)
			{
				m_DataEndRow = (DataList.Count / GridLayoutGroup.constraintCount) + 1;
			}
			else
			{
				m_DataEndRow = (DataList.Count / GridLayoutGroup.constraintCount);
			}
			
			//reset child to match data
			if(DataList != null)
			{
				// Rebinds each child in place to the data index given by its position and
				// m_CurrentRow, and hides children past the end of the new data.
				for (int i = 0; i < ContentRect.childCount; i++) 
				{
					Transform finalItemTransform = ContentRect.GetChild (i);
					int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
					if (dataIndex > -1 && dataIndex < DataList.Count) 
					{
						finalItemTransform.gameObject.SetActive(true);
						if(OnItemUpdate != null)
						{
							OnItemUpdate(dataIndex, finalItemTransform.gameObject);
						}
					}
					else
					{
						finalItemTransform.gameObject.SetActive(false);
					}
				}
				
				UpdateWindow ();
			}
		}

		public override void GoToItem(int index)
		{
			var itemRow = index / GridLayoutGroup.constraintCount;
	
			// The target row is clamped so the last screen stays full of data; with 20 data rows
			// and 5 visible, a requested row of 18 starts at row 15.
			m_CurrentRow = Mathf.Max(0, Mathf.Min(itemRow, m_DataEndRow -m_VisiableRows));
			
			//reset child to match data
			for (int i = 0; i < ContentRect.childCount; i++) 
			{
				Transform finalItemTransform = ContentRect.GetChild (i);
				int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
				if (dataIndex > -1 && dataIndex < DataList.Count) 
				{
					finalItemTransform.gameObject.SetActive(true);
					if(OnItemUpdate != null)
					{
						OnItemUpdate.Invoke(dataIndex, finalItemTransform.gameObject);
					}
				}
				else
				{
					finalItemTransform.gameObject.SetActive(false);
				}
			}

			StartCoroutine(ChangePosition());
		}

		private IEnumerator ChangePosition()
		{
			yield return null;
			if (m_CurrentRow >= 0)
			{
				ContentRect.anchoredPosition = new Vector2 (ContentRect.anchoredPosition.x, 0);
			}
		}

		protected override bool ScrollPrevious()
		{
			//reset child to match data
			var result = false;
			if (m_CurrentRow - 1 > -1)
			{
				m_CurrentRow--;
				// Moves the last child to the front once per column, walking columns from right to
				// left so the moved row ends up in column order.
				for (int i = GridLayoutGroup.constraintCount-1; i >= 0; i--) 
				{
					Transform finalItemTransform = ContentRect.GetChild (ContentRect.childCount-1);
					if (finalItemTransform != null) 
					{
						
						finalItemTransform.SetAsFirstSibling();
						int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
						if (dataIndex > -1) 
						{
							finalItemTransform.gameObject.SetActive(true);
							if(OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, finalItemTransform.gameObject);
							}
						}
						else
						{
							finalItemTransform.gameObject.SetActive(false);
						}
					}
				}
				
				// Forces the grid to lay out now so child positions are current before the content
				// is set to a fixed offset of two row heights.
				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				ContentRect.anchoredPosition = new Vector2 (ContentRect.anchoredPosition.x, m_ItemHeight * 2);
				result = true;
			}
			return result;
		}
		
		protected override bool ScrollNext()
		{
			var result = false;
			if (m_CurrentRow + m_TotalRows < m_DataEndRow)
			{
				m_CurrentRow++;
				
				for (int i = 0; i < GridLayoutGroup.constraintCount; i++) 
				{
					// Each pass moves the current first child to the end and binds it to one
					// column of the new last row, hiding it when that index is past the data.
					Transform firstItemTransform = ContentRect.GetChild (0);
					if (firstItemTransform != null) 
					{
						firstItemTransform.SetAsLastSibling();
						int dataIndex = EndRowIndex * GridLayoutGroup.constraintCount + i;
						if (dataIndex < DataList.Count) 
						{
							firstItemTransform.gameObject.SetActive(true);
							if(OnItemUpdate != null)
							{
								OnItemUpdate(dataIndex, firstItemTransform.gameObject);
							}
						}
						else
						{
							firstItemTransform.gameObject.SetActive(false);
						}
					}
				}
				GridLayoutGroup.CalculateLayoutInputHorizontal();
				GridLayoutGroup.CalculateLayoutInputVertical();
				GridLayoutGroup.SetLayoutVertical();
				// After a forward recycle the content sits at one row height, the lower edge of
				// the band between the one-row and two-row thresholds.
				ContentRect.anchoredPosition = new Vector2 (ContentRect.anchoredPosition.x, m_ItemHeight * 1);
				result = true;
			}
			return result;
		}
		
		#region ScrollRect Event Handler
		public override void OnPointerDown(PointerEventData eventData)
		{
			//stop inertia when pointer down
			ScrollRect.velocity = Vector2.zero;
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			//turn off scrollRect to disable built-in dragging
			ScrollRect.enabled = false;
			m_DragY = ContentRect.anchoredPosition.y;
		}
		
		public override void OnDrag (PointerEventData eventData)
		{
			if (ContentRect.anchoredPosition.y < 0)
			{
				// Past the top, drag is damped in proportion to overshoot: at an overshoot of a
				// third of the window height the factor is 0.5, and it reaches 0 at two thirds.
				eventData.delta = eventData.delta * Mathf.Clamp01((RectTransform.sizeDelta.y + 1.5f * ContentRect.anchoredPosition.y)/RectTransform.sizeDelta.y);
			}
			else if (ContentRect.anchoredPosition.y > ContentRect.sizeDelta.y - RectTransform.sizeDelta.y)
			{
				eventData.delta = eventData.delta * Mathf.Clamp01((ContentRect.sizeDelta.y - ContentRect.anchoredPosition.y)/ContentRect.sizeDelta.y);
			}

			// Each drag step is converted from screen pixels by the canvas scale factor and
			// limited to one row height in either direction.
			m_DragY += Mathf.Clamp(eventData.delta.y / m_ScaleFactor, -m_ItemHeight, m_ItemHeight);
			if (ScrollRect.movementType == ScrollRect.MovementType.Clamped)
			{
				m_DragY = Mathf.Clamp(m_DragY, 0f, ContentRect.sizeDelta.y - RectTransform.sizeDelta.y);
			}
			if (eventData.delta.y > 0) 
			{
				// Moving up past two rows recycles a row forward and pulls the tracked y back one
				// row; moving down below one row does the reverse.
				if (m_DragY > m_ItemHeight*2 && ScrollNext()) {
					m_DragY -= m_ItemHeight * 1;
				}
			} 
			else 
			{
				if (m_DragY < m_ItemHeight*1 && ScrollPrevious()) {
					m_DragY += m_ItemHeight * 1;
				}
			}

			ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_DragY);
			m_LastDelta = eventData.delta;
		}
		
		public override void OnEndDrag(PointerEventData eventData)
		{
			m_LastY = ContentRect.anchoredPosition.y;
			
			//restore built-in dragging
			ScrollRect.enabled = true;
			ScrollRect.OnEndDrag(eventData);
			if(FixPositionToItem == false)
			{
				// With 5 visible rows, MaxScrollRows is 25, so a last drag delta of 20 gives a
				// vertical release velocity of 500.
				var newVelocity = new Vector2(m_LastDelta.x, (Mathf.Clamp(m_LastDelta.y / m_ScaleFactor, -m_ItemHeight, m_ItemHeight) * MaxScrollRows));
				ScrollRect.velocity = newVelocity;
			}
			m_LastDelta = Vector2.zero;
		}
		
		public override void OnValueChange (Vector2 normalPosition)
		{
			var currentAnchoredPosition = ContentRect.anchoredPosition.y;

			// During inertia, the last seen y tells the direction: upward movement past two rows
			// recycles forward, and downward movement below one row recycles back.
			if (currentAnchoredPosition > m_LastY)
			{

				if (currentAnchoredPosition > m_ItemHeight * 2)
				{

					ScrollNext ();
				}
			} 
			else if (currentAnchoredPosition < m_LastY)
			{

				if(currentAnchoredPosition < m_ItemHeight * 1 )
				{
					ScrollPrevious();
				}
			}
			m_LastY = ContentRect.anchoredPosition.y;
		}
		#endregion
	}
}
