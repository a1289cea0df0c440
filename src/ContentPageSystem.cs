/*
 * Page system for a scene's content pages that also owns the shared header controls: the back,
 * right, sell and switch-level buttons, the sort list and the title. Every push or pop hides the
 * sort list before the base stack changes. Pages then call ResetMainMenuButtons, turn on the
 * controls they need and set the title through SetTitleLocalizationID. Back and sort clicks from
 * the header are forwarded by SendMessage to the top page, LastPage, which may or may not define a
 * receiver.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	// --------------------------------------------------------------------------------------
	// This is the base class for all scene pageSystem, provides default api to change page
	// --------------------------------------------------------------------------------------
	public class ContentPageSystem : UIPageSystem
	{
		public GameObject BackButton;
		public GameObject RightButton;
		public GameObject SellButton;
		public GameObject SwitchLevelButton;
		public GameObject SortList;
		public GameObject Title;
		public LocalizationComponent PageTitle;

		/// <summary>
		/// Static, so one value is shared by all instances of this class.
		/// </summary>
		public static bool HasNewsShowed = false;

		// ----------------------------------------------------
		// Use this for initialization
		void Awake(){
			base.Awake();
			// Caps the frame rate for the whole application once this object wakes.
			Application.targetFrameRate = 20;
		}

		// ----------------------------------------------------
		// Update is called once per frame
		void Update ()
		{
			base.Update();

			// Update the page tasks
			UIPopUpPageTask.UpdateTasks();
		}

		// ----------------------------------------------------
		// Reset the buttons;
		public void ResetMainMenuButtons()
		{
			// Unassigned references are skipped. Title and PageTitle are left as they are, so
			// callers show the title themselves.
			if (null != BackButton) {
				BackButton.SetActive(false);
			}
			if (null != RightButton) {
				RightButton.SetActive(false);
			}
			if (null != SellButton) {
				SellButton.SetActive(false);
			}
			if (null != SwitchLevelButton) {
				SwitchLevelButton.SetActive(false);
			}
			if (null != SortList) {
				SortList.SetActive(false);
			}

		}

		// ----------------------------------------------------
		// Page push/pop with buttons change!
		public override bool PushPageObject( GameObject obj , bool resetPos )
		{
			// Only the sort list is hidden on page changes; the other header buttons keep their
			// state until the next page resets them.
			ResetButtons();
			return base.PushPageObject(obj, resetPos );
		}

		public override bool PopPageObject()
		{
			ResetButtons();
			return base.PopPageObject();
		}

		public override bool PopAllPageObject()
		{
			ResetButtons();
			return base.PopAllPageObject();
		}

		void ResetButtons()
		{
			if (SortList != null) {
				SortList.SetActive(false);
			}
		}

		public void SetTitleLocalizationID(string localID)
		{
			if(Title != null)
			{
				Title.SetActive(true);
			}

			if(PageTitle != null)
			{
				// Only the key is handed over; the text shown comes from the localization
				// component.
				PageTitle.TextKey = localID;
			}
		}

		public void SetTitleLocalizationID(string localID, params string[] paramStrs)
		{
			if(Title != null)
			{
				Title.SetActive(true);
			}
			
			if(PageTitle != null && PageTitle.Text != null)
			{
				// Formats the localized template with paramStrs, e.g. a template "Stage {0}" with
				// "3" gives "Stage 3". A placeholder index with no matching argument makes
				// string.Format throw.
				PageTitle.Text.text = string.Format(SSLocalization.Instance.GetString(localID), paramStrs);
			}			
		}

		public void EnableSellButton(bool enable = true)
		{
			if (null != SellButton) {
				SellButton.SetActive(enable);
			}
		}

		// ----------------------------------------------------
		// When press Back button , will pop the page
		public void OnBackButtonClick()
		{
			// DontRequireReceiver lets pages without an OnBackButtonClick method ignore the click
			// instead of logging an error.
			if (LastPage != null)
				LastPage.SendMessage("OnBackButtonClick", SendMessageOptions.DontRequireReceiver);
		}

		public void OnSortButtonClick(int sortType)
		{
			if (LastPage != null)
				LastPage.SendMessage("OnSortButtonClick", sortType, SendMessageOptions.DontRequireReceiver);
		}
	}
}
