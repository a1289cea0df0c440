/*
 * Pushes a named page onto a UIPageSystem when a click arrives. OnBtnClick is meant for
 * Button.onClick and always plays a click sound. SetClickDetector routes clicks through a
 * LongPressDragDropClone, or through a ClickDetector if there is none, to OnDectorClick, which
 * also passes the in and out animation hashes but plays no sound. If PageSystem is unassigned, no
 * page is pushed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace GalriVo.Inverse
{

    public class ButtonReference : MonoBehaviour
    {

        public bool DontHideLastPage;
        public string PageName = string.Empty;
        public string PageID = string.Empty;
        public int PageInAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN;
        public int PageOutAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT;

        public UIPageSystem PageSystem { get; set; }

        public void OnBtnClick()
        {
            if (null != PageSystem)
            {
                PageSystem.PushPage(PageName, PageID, DontHideLastPage);
            }

            //AudioManager
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, true, false);

        }

        public void SetClickDetector()
        {
            // A LongPressDragDropClone takes priority, and the early return keeps a ClickDetector
            // from being added beside it.
            var drag = this.GetComponent<LongPressDragDropClone>();
            if (null != drag)
            {
                drag.OnClick = OnDectorClick;
                return;
            }

            var detector = this.GetComponent<ClickDetector>();
            if (null == detector)
            {
                detector = this.gameObject.AddComponent<ClickDetector>();
            }
            if (null != detector)
            {
                detector.OnClick = OnDectorClick;
            }
        }

        void OnDectorClick(PointerEventData eventData)
        {
            if (null != PageSystem)
            {
                PageSystem.PushPage(PageName, PageID, DontHideLastPage, PageInAnimationHash, PageOutAnimationHash);
            }
        }
    }

}
