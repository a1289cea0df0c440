/*
 * Shows a tutorial message bubble that slides in and out through an Animator, with an optional OK
 * action. The Animator is enabled only while a coroutine plays a state to its end, and each public
 * entry point stops running coroutines first, so one animation runs at a time. The bubble's
 * vertical position is forced to YOffset every frame. Moving the bubble therefore goes through an
 * out animation, a text and offset swap, and an in animation. Hiding, or a tutorial step that no
 * longer needs the bubble, ends by popping the last page.
 */
using System;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
namespace GalriVo.Inverse
{
	public class TutorialOKPage : UIPage
	{
		public static int PAGE_IN
		{
			get { return Animator.StringToHash("Base Layer.TutorialIn"); }
		}

		public static int PAGE_OUT
		{
			get { return Animator.StringToHash("Base Layer.TutorialOut"); }
		}

		public Animator PageAnimator;
		public Text Description;
		public MessageBoxComponent.HandleOKEvent m_OnOkEvent;
		public System.Action OnHidePageEnd;

		public GameObject Click;

		public float YOffset
		{
			get;
			private set;
		}

		public bool IsAnimating
		{
			get
			{
				// True only while a coroutine is playing an animation, since each one disables the
				// Animator when it finishes.
				return PageAnimator != null && PageAnimator.enabled;
			}
		}

		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);
			// Expects more than four entries: index 1 is a localization key, 2 the OK callback and
			// 3 the offset. The offset must be a boxed float, or the unboxing cast throws.
			if (pageContent != null && pageContent.Count > 4)
			{
				if (Description != null)
				{
					Description.text = SSLocalization.Instance.GetString(pageContent[1] as string);
				}
				m_OnOkEvent = pageContent[2] as MessageBoxComponent.HandleOKEvent;
				YOffset = (float) pageContent[3];
				// The click prompt is shown only when there is an OK action.
				if (Click != null)
					Click.SetActive(m_OnOkEvent != null);
			}
			if (null != PageAnimator)
			{
				PageAnimator.enabled = false;
			}
			StartCoroutine(PlayPageInAnimation());
		}


		/// <summary>
		/// Runs after the Animator's update each frame, so the animated rect's y is pinned to
		/// YOffset while x stays animated.
		/// </summary>
		void LateUpdate()
		{
			RectTransform rt = PageAnimator.transform as RectTransform;
			if(rt != null)
			{
				rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, YOffset);
			}
		}

		public void OnOK()
		{
			if (Click != null)
				Click.SetActive(m_OnOkEvent != null);

			if (m_OnOkEvent != null)
			{
				m_OnOkEvent();
			}
		}

		public void ShowPage()
		{
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(PlayPageInAnimation());
		}

		public void ChangePageContent(string text, MessageBoxComponent.HandleOKEvent onOK, float Yoffset)
		{
			gameObject.SetActive(true);
			m_OnOkEvent = onOK;
			if (Click != null)
				Click.SetActive(m_OnOkEvent != null);

			//move tutorial bubble
			if(Yoffset != YOffset)
			{
				// A new offset is hidden behind an out and an in animation; with the same offset
				// only the text is swapped.
				StopAllCoroutines();
				StartCoroutine(ChangeYPosAnimation(text, Yoffset));
			}
			else
			{
				Description.text = SSLocalization.Instance.GetString(text);
			}
		}

		public void CheckAction(Fsm fsm)
		{
			StopAllCoroutines();
			if (null != PageAnimator)
			{
				PageAnimator.enabled = false;
			}

			StartCoroutine(CheckFsmAction(fsm));
		}

		public void HidePage()
		{
			StopAllCoroutines();
			if (null != PageAnimator)
			{
				PageAnimator.enabled = false;
			}
			StartCoroutine(PlayPageOutAnimation());
		}


		//-------------------------------Co-routine-------------------------------
		private IEnumerator CheckFsmAction(Fsm fsm)
		{
			if (gameObject.activeSelf && PageAnimator !=null)
			{
				yield return null;
				bool cancel = false;
				// The bubble stays only if the active state holds a tutorial message, click or
				// drag action and the page system reports idle; otherwise it animates out and its
				// page is popped.
				if (fsm != null && fsm.ActiveState != null && fsm.ActiveState.Actions != null)
				{
					foreach (FsmStateAction action in fsm.ActiveState.Actions)
					{
						if (action is UITutorialMessageBox || action is UITutorialClick || action is UITutorialDrag)
						{
							cancel = UIPageManager.Instance.IsAllPageSystemIdle();
							break;
						}
					}
				}
				if (!cancel)
				{
					PageAnimator.enabled = true;
					PageAnimator.Play(PAGE_OUT);
					yield return null; // wait until play animation or we could get the state not in the trannsition

					AnimatorStateInfo state = PageAnimator.GetCurrentAnimatorStateInfo(0);
					// Polls each frame until the state reaches the end of its first play.
					while (state.normalizedTime < 1)
					{
						yield return null;
						state = PageAnimator.GetCurrentAnimatorStateInfo(0);
					}
					PageAnimator.enabled = false;

					PopLastPage();
				}
			}
		}

		private IEnumerator ChangeYPosAnimation(string text, float Yoffset)
		{
			if (gameObject.activeSelf && PageAnimator !=null)
			{
				PageAnimator.enabled = true;
				PageAnimator.Play(PAGE_OUT);
				yield return null; // wait until play animation or we could get the state not in the trannsition

				AnimatorStateInfo state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				while (state.normalizedTime < 1)
				{
					yield return null;
					state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				}

				// Text and offset change while the bubble is out of view, between the two
				// animations.
				Description.text = SSLocalization.Instance.GetString(text);
				YOffset = Yoffset;
				
				PageAnimator.Play(PAGE_IN);
				yield return null; // wait until play animation or we could get the state not in the trannsition

				state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				while (state.normalizedTime < 1)
				{
					yield return null;
					state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				}
				PageAnimator.enabled = false;
			}
		}

		private IEnumerator PlayPageInAnimation()
		{
			if (PageAnimator != null)
			{
				PageAnimator.enabled = true;
				PageAnimator.Play(PAGE_IN);
				yield return null; // wait until play animation or we could get the state not in the trannsition

				AnimatorStateInfo state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				while (state.normalizedTime < 1)
				{
					yield return null;
					state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				}
				PageAnimator.enabled = false;
			}
		}

		private IEnumerator PlayPageOutAnimation()
		{
			// Does nothing, including the page pop, when the object is inactive.
			if (gameObject.activeSelf && PageAnimator != null)
			{
				PageAnimator.enabled = true;
				PageAnimator.Play(PAGE_OUT);
				yield return null; // wait until play animation or we could get the state not in the trannsition

				AnimatorStateInfo state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				while (state.normalizedTime < 1)
				{
					yield return null;
					state = PageAnimator.GetCurrentAnimatorStateInfo(0);
				}

				// The page is popped only after the out animation has finished.
				PopLastPage();
				PageAnimator.enabled = false;
			}
		}
	}
}
