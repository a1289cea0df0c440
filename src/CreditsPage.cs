/*
 * Credits page that sizes its title and content text inside a scroll window and shows it from the
 * top. Init and reactivation both reset the shared header to a back button and the credits title.
 * Init also starts a coroutine that, one frame later, pins each text's layout size, resizes the
 * scroll content and scrolls to the top; after that the scrollbar follows scroll changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class CreditsPage : UIPage
	{
		public Scrollbar Scrollbar;
		public Text Title;
		public Text Content;
		public ScrollWindow ScrollWindow;

		// --------------------------------------------------------------------------------------
		// Use this for initialization
		public override void InitPageContent (ArrayList pageContent)
		{
			base.InitPageContent (pageContent);
			SetOuterButtons ();

			StartCoroutine (UpdateMailContent ());
		}

		public override void ReActivePage ()
		{
			base.ReActivePage ();
			SetOuterButtons ();
		}

		IEnumerator UpdateMailContent ()
		{
			// Waiting one frame lets the texts report preferred sizes for their assigned content
			// before those sizes are read.
			yield return null;
			
			LayoutElement layout;
			
			layout = Title.GetComponent<LayoutElement> ();
			if (layout != null) {
				layout.enabled = false;
				// The element is switched off, its min height is set to the text's preferred
				// height, and its min width is raised to the preferred width only when that is
				// larger.
				layout.minHeight = Title.preferredHeight;
				if (layout.preferredWidth > layout.minWidth) {
					layout.minWidth = layout.preferredWidth;
				}
			}
			
			layout = Content.GetComponent<LayoutElement> ();
			if (layout != null) {
				layout.enabled = false;
				layout.minHeight = Content.preferredHeight;
				if (layout.preferredWidth > layout.minWidth) {
					layout.minWidth = layout.preferredWidth;
				}
			}

			ScrollWindow.UpdateContentRectSize();

			// A vertical normalized position of 1 is the top of the content.
			ScrollWindow.ScrollRect.verticalNormalizedPosition = 1f;
			
			if (Scrollbar != null) {
				Scrollbar.value = ScrollWindow.ScrollRect.normalizedPosition.y;
				// Size 0 keeps the scrollbar handle at its minimum length whatever the content
				// length.
				Scrollbar.size = 0;
			}
		}

		public void OnScrollValueChanged (Vector2 normalPos)
		{
			if (Scrollbar != null) {
				Scrollbar.value = normalPos.y;
				Scrollbar.size = 0;
			}
		}

		/// <summary>
		/// Reached by SendMessage from ContentPageSystem.OnBackButtonClick.
		/// </summary>
		void OnBackButtonClick ()
		{
			PopLastPage ();
			AudioManager.Instance.PlaySound (AudioManager.EventType.ClickBack);
		}

		// ----------------------------------------------------
		// Set the outer buttons
		void SetOuterButtons ()
		{
			// With any other page system type, the header is left unchanged.
			ContentPageSystem pageSystem = PageSystem as ContentPageSystem;
			if (pageSystem != null) {
				pageSystem.ResetMainMenuButtons ();
				pageSystem.BackButton.SetActive (true);
				pageSystem.Title.SetActive (true);
				pageSystem.SetTitleLocalizationID ("id_title_creditspage");
			}
		}
	}
}
