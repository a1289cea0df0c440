/*
 * Base for recycling scroll windows: caches the RectTransform and required ScrollRect on first
 * use, routes ScrollRect value changes to OnValueChange, and leaves binding, dragging and
 * recycling to subclasses. CreateItem parents a template copy under the content and asks for a
 * content resize, which a coroutine performs one frame later. The stored coroutine handle keeps
 * that to one pending resize.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	[RequireComponent(typeof(ScrollRect))]
	public abstract class InfiniteScrollWindow : MonoBehaviour, IPointerDownHandler,
		IDragHandler, IBeginDragHandler, IEndDragHandler
	{
		private RectTransform m_RectTransform;
		private ScrollRect m_ScrollRect;
		public GameObject ItemTemplate;
		public float FixSpeedAsItemSize = 1f;
		public bool FixPositionToItem = false;
		public System.Action<int, GameObject> OnItemUpdate;
		private Coroutine m_UpdateWindow;

		public RectTransform RectTransform
		{
			get
			{
				if (m_RectTransform == null)
				{
					m_RectTransform = transform as RectTransform;
				}
				return m_RectTransform;
			}
		}

		public ScrollRect ScrollRect
		{
			get
			{
				if (m_ScrollRect == null)
				{
					m_ScrollRect = GetComponent<ScrollRect>();
					// The listener is wired on the first read of this property.
					m_ScrollRect.onValueChanged.AddListener(OnValueChange);
				}
				return m_ScrollRect;
			}
		}

		public virtual RectTransform ContentRect
		{
			get
			{
				// A bare content object is made when none is assigned; subclasses can override
				// this with a configured one.
				if (ScrollRect.content == null)
				{
					GameObject go = new GameObject("Content");
					ScrollRect.content = go.AddComponent<RectTransform>();
					go.transform.SetParent(transform);
				}
				return ScrollRect.content;
			}
		}

		public System.Collections.IList DataList { get; set; }

		public abstract void UpdateContentRectSize();
		public abstract void GoToItem(int index);
		public abstract void OnValueChange(Vector2 normalPosition);
		public abstract void Init(System.Collections.IList dataList, System.Action<int, GameObject> itemUpdateCallback);
		public abstract void UpdateData(System.Collections.IList dataList);
		public abstract void OnPointerDown(PointerEventData eventData);
		public abstract void OnBeginDrag(PointerEventData eventData);
		public abstract void OnDrag(PointerEventData eventData);
		public abstract void OnEndDrag(PointerEventData eventData);
		protected abstract bool ScrollNext();
		protected abstract bool ScrollPrevious();

		public virtual GameObject CreateItem()
		{
			GameObject newItem = null;
			// Returns null when there is no template or it lacks a RectTransform.
			if (ItemTemplate != null && ContentRect != null && ItemTemplate.GetComponent<RectTransform>() != null)
			{
				newItem = Instantiate(ItemTemplate) as GameObject;
				if (newItem != null)
				{
					newItem.transform.SetParent(ContentRect);
					newItem.transform.localScale = Vector3.one;
					UpdateWindow();
				}
			}
			return newItem;
		}

		public void ClearItems()
		{
			for (int i = 0; i < ContentRect.childCount; i++)
			{
				Transform child = ContentRect.GetChild(i);
				Destroy(child.gameObject);
			}
			// Destroy takes effect at frame end, so children are also detached at once to make
			// childCount zero for the code that runs next, such as item creation and the size
			// pass.
			ContentRect.DetachChildren();
		}

		private void OnEnable()
		{
			// A resize that was stopped by deactivation is queued again.
			if (m_UpdateWindow != null)
			{
				m_UpdateWindow = null;
				UpdateWindow();
			}
		}

		protected void UpdateWindow()
		{
			// Skipped while one is pending or the object is inactive, since a coroutine cannot
			// start then.
			if (m_UpdateWindow == null && gameObject.activeInHierarchy)
			{
				m_UpdateWindow = StartCoroutine(UpdateScrollWindow());
			}
		}

		System.Collections.IEnumerator UpdateScrollWindow()
		{
			// Waiting a frame lets every item created in the same frame be counted in one size
			// pass.
			yield return null;
			UpdateContentRectSize();
			m_UpdateWindow = null;
		}
	}
}
