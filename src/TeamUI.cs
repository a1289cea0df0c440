/*
 * Shows the shared team list as a horizontal strip of pages that reuses at most three item views.
 * GoToItem creates the views, fills them with the teams around the requested index and selects a
 * page. After that, each page change from the scroll window moves m_TeamIndex by one. Away from
 * the ends, it also moves one view to the other end of the content and refills it, so the current
 * team stays on the middle page. Swipes on each view drive the window, and OnTeamIndexChange
 * reports the new index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
	[RequireComponent(typeof(FixedHorizontalScrollWindow))]
	public class TeamUI : MonoBehaviour
	{
		/// <summary>
		/// When false, ScrollTeamUI ignores swipes on the item views.
		/// </summary>
		private bool m_EnableScroll = true;
		private ScrollWindow m_ScrollWindow;
		/// <summary>
		/// Index into TeamSystem's list of the team on the window's current page; set by GoToItem
		/// and moved by one on each page change.
		/// </summary>
		private int m_TeamIndex;

		public ScrollWindow ScrollWindow
		{
			get
			{
				if (m_ScrollWindow == null)
				{
					// Cached on first use; RequireComponent makes sure the component is on this
					// object.
					m_ScrollWindow = GetComponent<FixedHorizontalScrollWindow>();
				}
				return m_ScrollWindow;
			}
		}

		private List<TeamInfo> TeamInfo
		{
			// Read on every access, so counts and indexes follow the shared list as it is now.
			get { return TeamSystem.Instance.TeamList; }
		}

		public TeamInfo CurrentTeam
		{
			// Null when the list is empty.
			get { return TeamInfo.Count > 0 ? TeamInfo[m_TeamIndex] : null; }
		}

		public int CurrentTeamIndex
		{
			get { return m_TeamIndex; }
		}

		public int TeamCount
		{
			get { return TeamInfo.Count; }
		}

		public delegate void FnOnTeamIndexChange(int index);

		public FnOnTeamIndexChange OnTeamIndexChange = null;

		public bool EnableScroll
		{
			get { return m_EnableScroll; }
			set { m_EnableScroll = value; }
		}

		public void InitPageData()
		{
			GoToItem(TeamSystem.Instance.ActiveTeamIndex);
		}

		private void GoToItem(int index)
		{
			if (ScrollWindow != null && TeamInfo != null)
			{
				// The requested index is clamped into the list, e.g. 7 with 5 teams becomes 4.
				index = Mathf.Clamp(index, 0, TeamInfo.Count - 1);
				m_TeamIndex = index;

				RectTransform leftItemRect = null;
				RectTransform currentItemRect = null;
				RectTransform rightItemRect = null;
				// One view per team, up to three, parented in order so they become the first,
				// second and third pages of the content.
				if (TeamInfo.Count > 0)
				{
					currentItemRect = GetContentRectChild(true);
					currentItemRect.SetParent(ScrollWindow.ContentRect);
				}

				if (TeamInfo.Count > 1)
				{
					leftItemRect = GetContentRectChild(true);
					leftItemRect.SetParent(ScrollWindow.ContentRect);
				}

				if (TeamInfo.Count > 2)
				{
					rightItemRect = GetContentRectChild(true);
					rightItemRect.SetParent(ScrollWindow.ContentRect);
				}
				ScrollWindow.UpdateContentRectSize();

				ScrollWindow.OnPageIndexChanged = OnTeamIndexChanged;
				// At the start the views show teams 0, 1, 2 and the window sits on page 0.
				if (index == 0)
				{
					if (currentItemRect != null)
					{
						SetTeamInfo(currentItemRect, TeamInfo[Mathf.Clamp(index, 0, TeamInfo.Count - 1)]);
					}

					if (leftItemRect != null)
					{
						SetTeamInfo(leftItemRect, TeamInfo[Mathf.Clamp(index + 1, 0, TeamInfo.Count - 1)]);
					}

					if (rightItemRect != null)
					{
						SetTeamInfo(rightItemRect, TeamInfo[Mathf.Clamp(index + 2, 0, TeamInfo.Count - 1)]);
					}

					ScrollWindow.SetToItem(0);
				}
				else if (index == TeamInfo.Count - 1)
				{
					// At the end the views show the last teams and the window sits on the last
					// page. With 5 teams and index 4, lastPage is 2, the views show teams 2, 3, 4
					// and page 2 is selected; with 2 teams, lastPage is 1.
					int lastPage = Mathf.Min(2, TeamInfo.Count - 1);
					if (currentItemRect != null)
					{
						SetTeamInfo(currentItemRect, TeamInfo[Mathf.Clamp(index - lastPage, 0, TeamInfo.Count - 1)]);
					}

					if (leftItemRect != null)
					{
						SetTeamInfo(leftItemRect, TeamInfo[Mathf.Clamp(index - lastPage + 1, 0, TeamInfo.Count - 1)]);
					}

					if (rightItemRect != null)
					{
						SetTeamInfo(rightItemRect, TeamInfo[Mathf.Clamp(index, 0, TeamInfo.Count - 1)]);
					}

					ScrollWindow.SetToItem(lastPage);
				}
				else
				{
					// Otherwise the current team goes on the middle page: index 2 shows teams 1,
					// 2, 3 on page 1.
					if (currentItemRect != null)
					{
						SetTeamInfo(currentItemRect, TeamInfo[Mathf.Clamp(index - 1, 0, TeamInfo.Count - 1)]);
					}

					if (leftItemRect != null)
					{
						SetTeamInfo(leftItemRect, TeamInfo[Mathf.Clamp(index, 0, TeamInfo.Count - 1)]);
					}

					if (rightItemRect != null)
					{
						SetTeamInfo(rightItemRect, TeamInfo[Mathf.Clamp(index + 1, 0, TeamInfo.Count - 1)]);
					}

					ScrollWindow.SetToItem(1);
				}
			}
		}

		private RectTransform GetContentRectChild(bool detech)
		{
			RectTransform transform = null;
			if (transform == null)
			{
				transform = ScrollWindow.CreateItem().transform as RectTransform;
				if (transform != null)
				{
					//We need to prevent that it loses the original anchor inside parent ContentRect
					transform.SetParent(null);
					var child = transform.GetComponent<EditTeamItem>();
					if (child != null)
					{
						// Swipes on the item scroll the window, but only once they cover a quarter
						// of the screen width.
						child.SlideDetector.OnSlice = ScrollTeamUI;
						child.SlideDetector.MinSlideRange = Screen.width / 4f;
					}
				}
			}
			return transform;
		}

		private void ScrollTeamUI(PointerEventData eventData)
		{
			if (m_EnableScroll)
			{
				FixedHorizontalScrollWindow window = ScrollWindow as FixedHorizontalScrollWindow;
				if (window != null)
				{
					// A positive delta (finger moving right) goes to the previous item; anything
					// else goes to the next.
					if (eventData.delta.x > 0f)
					{
						window.ScrollLeftItem();
					}
					else
					{
						window.ScrollRightItem();
					}
				}
			}
		}

		private void SetTeamInfo(RectTransform trans, TeamInfo info)
		{
			if (trans != null)
			{
				var team = trans.GetComponent<EditTeamItem>();
				if (team != null)
				{
					team.Team = info;
				}
			}
		}

		private void OnTeamIndexChanged(Vector2 scrollNormal)
		{
			if (scrollNormal.x > 0)
			{
				// moved to right
				m_TeamIndex = Mathf.Clamp(++ m_TeamIndex, 0, TeamInfo.Count - 1);
				
				// Views are recycled only away from the ends, so the window's own scroll reaches
				// the first two pages and the last. With 5 teams, moving from 1 to 2 turns views
				// showing 0, 1, 2 into 1, 2, 3: the first child moves to the end, gets team 3, and
				// page 1 is reselected.
				if (m_TeamIndex > 1 && m_TeamIndex < TeamInfo.Count - 1)
				{
	                // reset left item
					var trans = ScrollWindow.ContentRect.GetChild(0);
					// Reparenting appends the child as the last sibling.
					trans.SetParent(null);
					trans.SetParent(ScrollWindow.ContentRect);
					var team = trans.GetComponent<EditTeamItem>();
					if (team != null)
					{
						team.Team = TeamInfo[m_TeamIndex + 1];
					}

					if (m_TeamIndex > 1)
					{
						ScrollWindow.SetToItem(1);
					}
				}
				AudioManager.Instance.PlaySound(AudioManager.EventType.ShufflePage, 1f);
			}
			else if (scrollNormal.x < 0)
			{
				// moved to left
				m_TeamIndex = Mathf.Clamp(-- m_TeamIndex, 0, TeamInfo.Count - 1);
				
				// This mirrors the right move. With 5 teams, going from 3 to 2 gives the last view
				// (team 4) team 1. The loop then moves the first child to the end childCount-1
				// times, so that view becomes first and the order reads 1, 2, 3 on page 1.
				if (m_TeamIndex > 0 && m_TeamIndex < TeamInfo.Count - 2)
				{
					// reset to item
					var trans = ScrollWindow.ContentRect.GetChild(ScrollWindow.ContentRect.childCount - 1);
					var team = trans.GetComponent<EditTeamItem>();
					if (team != null)
					{
						team.Team = TeamInfo[m_TeamIndex - 1];
					}

					for (int i = 0; i < ScrollWindow.ContentRect.childCount - 1; i++)
					{
						var t = ScrollWindow.ContentRect.GetChild(0);
						t.SetParent(null);
						t.SetParent(ScrollWindow.ContentRect);
					}

					if (m_TeamIndex < TeamInfo.Count - 2)
					{
						ScrollWindow.SetToItem(1);
					}
				}
				AudioManager.Instance.PlaySound(AudioManager.EventType.ShufflePage, 1f);
			}

			// Raised after every page-change callback, including one with a zero x that leaves the
			// index unchanged.
			if (OnTeamIndexChange != null)
			{
				OnTeamIndexChange(m_TeamIndex);
			}
		}

		public void UpdateTeamInfo()
		{
			// Includes inactive item views.
			var teams = GetComponentsInChildren<EditTeamItem>(true);
			foreach (var teamInfo in teams)
			{
				teamInfo.UpdateTeamInfo();
			}
		}
	}
}
