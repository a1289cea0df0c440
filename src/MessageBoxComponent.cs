/*
 * A message box UI component that is spawned from a prefab by CreateMessageBox, attached to a
 * canvas, and then set up by callers. SetFrameType chooses the panels, frame and height,
 * SetMessageBoxType chooses the buttons, and the text setters look up localization keys. The box's
 * visibility is simply the active state of m_TouchPanel. The button handlers hide it, call the
 * caller's delegates and then destroy the object when auto-destroy is on. Update can flip
 * visibility on a timer for the always-display mode. Start plays a sound picked from AlertType, so
 * AlertType has to be set before the box's first frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/UI/MessageBoxComponent")]
    public class MessageBoxComponent : MonoBehaviour
    {
		/// <summary>
		/// SetFrameType maps each value to a layout height: 400 for tutorial, 484 for simple and
		/// general, 640 for larger.
		/// </summary>
		public enum FrameType
		{
			FRAME_TYPE_TUTORIAL = 0,
			FRAME_TYPE_SIMPLE,
			FRAME_TYPE_GENERAL,
			FRAME_TYPE_LARGER,
		}

		/// <summary>
		/// SetMessageBoxType maps each value to a button set; in MESSAGE_BOX_TYPE_NONE the code
		/// enables m_EdgeButton and shows m_TutorialNextObject.
		/// </summary>
		public enum MessageBoxType
		{
			MESSAGE_BOX_TYPE_NONE = 0, // Box even don't have edge button
			MESSAGE_BOX_TYPE_YESNO,
			MESSAGE_BOX_TYPE_OK,
			MESSAGE_BOX_TYPE_NONE_DISPLAY_ALWAYS, // Box even don't have edge button, but always display
		}

        /// <summary>
        /// Read only once, in Start, to pick the opening sound.
        /// </summary>
        public enum MessageAlertType
        {
            MESSAGE_BOX_ALERT_UNSET = 0,
            MESSAGE_BOX_ALERT_GENERAL,
            MESSAGE_BOX_ALERT_QUESTION,
            MESSAGE_BOX_ALERT_ERROR,
            MESSAGE_BOX_ALERT_REWARD
        }

		/// <summary>
		/// These are raised by the matching On*Event handlers after the box is hidden; each field
		/// may hold a multicast chain.
		/// </summary>
		public delegate void HandleYesEvent();
		public delegate void HandleNoEvent();
		public delegate void HandleOKEvent();
		public delegate void HandleCloseEvent();

		/// <summary>
		/// Whether this object is active is what GetMessageBoxActive and SetMessageBoxActive read
		/// and write; with it unassigned the box reports hidden and cannot be shown.
		/// </summary>
		[SerializeField]
		protected GameObject m_TouchPanel = null;

        [SerializeField]
        protected Image m_MessageEdgeImage = null;

		[SerializeField]
		protected GameObject m_LayoutPanel = null;

		[SerializeField]
		protected GameObject m_ContentPanel = null;

        // Message Text Color change with different type
        [SerializeField]
		protected Text m_ContentText = null;

        // Message Text Color change with different type
        [SerializeField]
        protected Text m_TitleText = null;

		[SerializeField]
		protected Button m_OKButton = null;

		[SerializeField]
		protected Button m_YesButton = null;

		[SerializeField]
		protected Button m_NoButton = null;

		[SerializeField]
		protected Button m_CloseButton = null;

		/// <summary>
		/// Only the Button component's enabled flag is toggled, never its GameObject, so it stays
		/// visible while disabled.
		/// </summary>
		[SerializeField]
		protected Button m_EdgeButton = null;

		[SerializeField]
		protected GameObject m_NextObject = null;

		[SerializeField]
		protected GameObject m_CircleDecoration = null;

		[SerializeField]
		protected GameObject m_LineDecoration = null;

		[SerializeField]
		protected GameObject m_GeneralFrame = null;

		[SerializeField]
		protected GameObject m_SimpleFrame = null;

		[SerializeField]
		protected GameObject m_TutorialPanel = null;

		[SerializeField]
		protected Text m_TutorialContentText = null;

		[SerializeField]
		protected GameObject m_TutorialNextObject = null;

		/// <summary>
		/// When true, each On*Event handler destroys the whole object after calling its delegate;
		/// CreateMessageBox overwrites this value.
		/// </summary>
		[SerializeField]
		protected bool m_IsAutoDestroyed = true;

        // display words one by one, display
        // 把文字一字一字在背景里面显示
        public bool IsDisplayWordByWord = false;

        // always display, for example, press anywhere to close page
        public bool IsAlwaysDisplay = false;

        public int DisplayWordsPerSecond = 5;

        /// <summary>
        /// Applied to m_MessageEdgeImage only by the tutorial frame; the simple, general and larger
        /// frames all use GeneralFrameColor.
        /// </summary>
        public Color SimpleFrameColor = Color.white;

        public Color GeneralFrameColor = Color.black;

		/// <summary>
		/// In always-display mode, the number of seconds the box stays visible in each cycle;
		/// m_DisplayInterval is the number of seconds it stays hidden.
		/// </summary>
		[SerializeField]
		protected float m_DisplayTime = 3f;

		[SerializeField]
		protected float m_DisplayInterval = 5f;

        //-----------------------------------------------------
		protected string m_Content = string.Empty;

        /// <summary>
        /// The Time.time at which Update next flips visibility; SetMessageBoxType seeds it when
        /// always-display is chosen.
        /// </summary>
        protected float m_NextTriggeredTime = 0f;

		/// <summary>
		/// Updated only when SetFrameType finds all its references assigned.
		/// </summary>
		protected FrameType m_FrameTypeObject = FrameType.FRAME_TYPE_GENERAL;

		protected MessageBoxType m_MessageBoxTypeObject = MessageBoxType.MESSAGE_BOX_TYPE_YESNO;

		public HandleYesEvent HandleYesEventDelegate = null;

		public HandleNoEvent HandleNoEventDelegate = null;

		public HandleOKEvent HandleOKEventDelegate = null;

		public HandleCloseEvent HandleCloseEventDelegate = null;

		public Text m_OKButtonText = null;

		public Text m_YesButtonText = null;

		public Text m_NoButtonText = null;

        protected GameObject m_ContentObject = null;

        public MessageAlertType AlertType = MessageAlertType.MESSAGE_BOX_ALERT_UNSET;

        /*
		 * Draw different size for different shape
		 */
        protected static int m_ShorterLayoutHeight = 400;
        /// <summary>
        /// These heights are static, so changing one affects every message box instance.
        /// </summary>
        protected static int m_DefaultLayoutHeight = 484;
		protected static int m_LargerLayoutHeight = 640;

		private void Awake()
		{
		}

		// Use this for initialization
		private void Start()
		{
            // Because this runs once in Start, changing AlertType later plays nothing.
            // CreateMessageBox sets GENERAL, which has no case of its own and falls to default,
            // and UNSET plays no sound at all.
            switch (AlertType)
            {
                case MessageAlertType.MESSAGE_BOX_ALERT_UNSET:
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_ERROR:
                    {
                        AudioManager.Instance.PlaySound("ui/soundui_0011", 1.0f, false);
                    }
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_QUESTION:
                    {
                        AudioManager.Instance.PlaySound("ui/soundui_0012", 1.0f, false);
                    }
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_REWARD:
                    {
                        AudioManager.Instance.PlaySound("bgm/soundbgm_0016", 1.0f, false);
                    }
                    break;
                default:
                    {
                        AudioManager.Instance.PlaySound("ui/soundui_0010", 1.0f, false);
                    }
                    break;
            }
        }
		
		// Update is called once per frame
		private void Update()
		{
            // Always Display Logic
            // Display Time + Interval Time
            if (IsAlwaysDisplay && m_NextTriggeredTime <= Time.time)
            {
                // Example with display 3 and interval 5, chosen at t=10: the next trigger is 13;
                // at 13 the visible box hides and the next trigger becomes 18; at 18 it shows
                // again with the next trigger at 21.
                if (this.GetMessageBoxActive())
                {
                    this.SetMessageBoxActive(false);
                    m_NextTriggeredTime = Time.time + m_DisplayInterval;
                }
                else
                {
                    this.SetMessageBoxActive(true);
                    m_NextTriggeredTime = Time.time + m_DisplayTime;
                }
            }
        }

		/// <summary>
		/// The prefab path is built by appending "MessageBox" to the gameplay prefab path. The
		/// method returns null when the instance lacks a MessageBoxComponent, and a null parent
		/// falls back to a search in SetParent.
		/// </summary>
		public static MessageBoxComponent CreateMessageBox(string name, bool isAutoDestroyed = true, GameObject parent = null)
		{
			// MessageBox
			GameObject messageBoxPrefab = Resources.Load(string.Format("{0}MessageBox", PathConfig.GAMEPLAY_PREFABS_PATH)) as GameObject;
			GameObject messageBoxObject = UnityEngine.Object.Instantiate(messageBoxPrefab) as GameObject;
			if (messageBoxObject != null)
			{
				messageBoxObject.name = name;
				MessageBoxComponent messageBox = messageBoxObject.GetComponent<MessageBoxComponent>();
				if (messageBox != null)
				{
					messageBox.m_IsAutoDestroyed = isAutoDestroyed;

					messageBox.SetParent(parent);
                    // This default makes Start play the general sound; the overload below replaces
                    // it.
                    messageBox.AlertType = MessageAlertType.MESSAGE_BOX_ALERT_GENERAL;
                    return messageBox;
				}

			}

			return null;
		}

        public static MessageBoxComponent CreateMessageBox(string name, MessageAlertType AlertType, bool isAutoDestroyed = true, GameObject parent = null)
        {
            // This overload runs the full creation first, then overrides the alert type before
            // Start can read it.
            MessageBoxComponent messageBox = CreateMessageBox(name, isAutoDestroyed, parent);
            if (messageBox != null)
            {
                messageBox.AlertType = AlertType;
            }

            return messageBox;
        }

		/// <summary>
		/// The box is hidden before the callback so the callback can show it again or open another
		/// page. Destroy is deferred to the end of the frame, so the delegate still runs on a live
		/// object.
		/// </summary>
		public void OnYesEvent()
		{
			// OnClick -> Middle Transfer -> Callback
			SetMessageBoxActive(false);

			if (HandleYesEventDelegate != null)
			{
				HandleYesEventDelegate.Invoke();
			}

			if (m_IsAutoDestroyed)
			{
				Destroy(gameObject);
			}
		}

		public void OnNoEvent()
		{
			// OnClick -> Middle Transfer -> Callback
			SetMessageBoxActive(false);

			if (HandleNoEventDelegate != null)
			{
				HandleNoEventDelegate.Invoke();
			}
			
			if (m_IsAutoDestroyed)
			{
				Destroy(gameObject);
			}
		}

		public void OnOKEvent()
		{
			// OnClick -> Middle Transfer -> Callback
			SetMessageBoxActive(false);

			if (HandleOKEventDelegate != null)
			{
				HandleOKEventDelegate.Invoke();
			}
			
			if (m_IsAutoDestroyed)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Only one callback runs: the close handler if set, otherwise the No handler, otherwise
		/// the OK handler. DestroyImmediate removes the object at once, so nothing should touch it
		/// after this returns.
		/// </summary>
		public void OnCloseEvent()
		{
			// OnClick -> Middle Transfer -> Callback
			SetMessageBoxActive(false);

			if (HandleCloseEventDelegate != null)
			{
				HandleCloseEventDelegate.Invoke();
			}
			else if (HandleNoEventDelegate != null)
			{
				HandleNoEventDelegate.Invoke();
			}
			else if (HandleOKEventDelegate != null)
			{
				HandleOKEventDelegate.Invoke();
			}

			if (m_IsAutoDestroyed)
			{
				DestroyImmediate(gameObject);
			}
		}

		public bool GetMessageBoxActive()
		{
			if (m_TouchPanel != null)
			{
				return m_TouchPanel.activeSelf;
			}
			return false;
		}

		public void SetMessageBoxActive(bool isActive)
		{
			if (m_TouchPanel != null)
			{
				m_TouchPanel.SetActive(isActive);
			}
		}

		/// <summary>
		/// With a null argument the method looks up the object named "MessageBoxCanvas"; if that is
		/// missing too, it logs an error and leaves the box where it is.
		/// </summary>
		public void SetParent(GameObject parent = null)
		{
			if (parent == null)
			{
				parent = GameObject.Find("MessageBoxCanvas");
			}

			if (parent == null)
			{
				Debug.LogError("MessageBox parent does not exist!");
			}
			else
			{
				// Passing false keeps the prefab's local layout instead of preserving world
				// position, and the scale is then forced back to one.
				gameObject.transform.SetParent(parent.transform, false);
				gameObject.transform.localScale = Vector3.one;
			}
		}

        /// <summary>
        /// The argument is tried as a localization key; when no entry exists, the raw text is shown
        /// unchanged.
        /// </summary>
        public void SetTitle(string text)
        {
            if (m_TitleText != null)
            {
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;

                m_TitleText.text = tmpText;
            }
        }

		/// <summary>
		/// The localized text is then used as a format string. For example, "Lv {0}" with strings
		/// "5" gives "Lv 5", and literal braces in it must be doubled.
		/// </summary>
		public void SetContentText(string text, params string[] strings)
		{
			if (m_ContentText != null)
			{
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;
				m_ContentText.text = string.Format(tmpText, strings);
			}
		}

		/// <summary>
		/// Unlike the other text setters, this writes the text as given, with no localization
		/// lookup.
		/// </summary>
		public void SetTutorialContentText(string text)
		{
			if (m_TutorialContentText != null)
			{
				m_TutorialContentText.text = text;
			}
		}

		/// <summary>
		/// All eight references must be assigned, or nothing changes, including m_FrameTypeObject.
		/// The simple and general frames differ only in which frame object is active, and larger is
		/// general with a taller layout.
		/// </summary>
		public void SetFrameType(FrameType type)
		{
			if (m_LayoutPanel != null &&
				m_TutorialPanel != null &&
				m_CircleDecoration != null &&
				m_LineDecoration != null &&
				m_GeneralFrame != null &&
				m_SimpleFrame != null &&
				m_TitleText != null &&
				m_ContentText != null)
			{
				switch (type)
				{
				case FrameType.FRAME_TYPE_TUTORIAL:
					{
                        // The tutorial frame hides the whole layout panel and shows the separate
                        // tutorial panel in its place.
                        SetLayoutHeight(m_ShorterLayoutHeight);
						m_LayoutPanel.SetActive(false);
						m_TutorialPanel.SetActive(true);
						
						m_TutorialContentText.enabled = true;
						m_TutorialContentText.alignment = TextAnchor.MiddleLeft;

						if (m_MessageEdgeImage != null)
						{
							m_MessageEdgeImage.color = SimpleFrameColor;
						}
					}
					break;
				case FrameType.FRAME_TYPE_SIMPLE:
                    {
                        SetLayoutHeight(m_DefaultLayoutHeight);
						m_LayoutPanel.SetActive(true);
						m_TutorialPanel.SetActive(false);

						m_CircleDecoration.SetActive(true);
						m_LineDecoration.SetActive(true);

						m_GeneralFrame.SetActive(false);
						m_SimpleFrame.SetActive(true);

						m_TitleText.enabled = true;
						m_ContentText.enabled = true;
						m_ContentText.alignment = TextAnchor.MiddleCenter;

						if (m_MessageEdgeImage != null)
						{
							m_MessageEdgeImage.color = GeneralFrameColor;
						}
					}
					break;
				case FrameType.FRAME_TYPE_GENERAL:
					{
                        SetLayoutHeight(m_DefaultLayoutHeight);
						m_LayoutPanel.SetActive(true);
						m_TutorialPanel.SetActive(false);
						
						m_CircleDecoration.SetActive(true);
						m_LineDecoration.SetActive(true);
						
						m_GeneralFrame.SetActive(true);
						m_SimpleFrame.SetActive(false);
						
						m_TitleText.enabled = true;
						m_ContentText.enabled = true;
						m_ContentText.alignment = TextAnchor.MiddleCenter;

						if (m_MessageEdgeImage != null)
						{
							m_MessageEdgeImage.color = GeneralFrameColor;
						}
					}
					break;
				case FrameType.FRAME_TYPE_LARGER:
					{
                        SetLayoutHeight(m_LargerLayoutHeight);
						m_LayoutPanel.SetActive(true);
						m_TutorialPanel.SetActive(false);
						
						m_CircleDecoration.SetActive(true);
						m_LineDecoration.SetActive(true);
						
						m_GeneralFrame.SetActive(true);
						m_SimpleFrame.SetActive(false);
						
						m_TitleText.enabled = true;
						m_ContentText.enabled = true;
						m_ContentText.alignment = TextAnchor.MiddleCenter;

						if (m_MessageEdgeImage != null)
						{
							m_MessageEdgeImage.color = GeneralFrameColor;
						}
					}
					break;
				}

				m_FrameTypeObject = type;
			}
		}

		/// <summary>
		/// All seven references must be assigned, or the call does nothing. ResetButton restores
		/// the default button labels on every call, so custom labels must be set after this.
		/// </summary>
		public void SetMessageBoxType(MessageBoxType type)
		{
			if (m_OKButton != null &&
				m_YesButton != null &&
				m_NoButton != null &&
				m_CloseButton != null &&
				m_EdgeButton != null &&
				m_NextObject != null &&
				m_TutorialNextObject != null)
			{
				ResetButton();

				switch (type)
				{
				case MessageBoxType.MESSAGE_BOX_TYPE_NONE:
					m_OKButton.gameObject.SetActive(false);
					m_YesButton.gameObject.SetActive(false);
					m_NoButton.gameObject.SetActive(false);
					m_CloseButton.gameObject.SetActive(false);
					m_EdgeButton.enabled = true;
					m_NextObject.SetActive(false);
					m_TutorialNextObject.SetActive(true);
                    IsAlwaysDisplay = false;
                    break;
				case MessageBoxType.MESSAGE_BOX_TYPE_YESNO:
					m_OKButton.gameObject.SetActive(false);
					m_YesButton.gameObject.SetActive(true);
					m_NoButton.gameObject.SetActive(true);
					m_CloseButton.gameObject.SetActive(false);
					m_EdgeButton.enabled = false;
					m_NextObject.SetActive(false);
					m_TutorialNextObject.SetActive(false);
                    IsAlwaysDisplay = false;
                    break;
				case MessageBoxType.MESSAGE_BOX_TYPE_OK:
					m_OKButton.gameObject.SetActive(true);
					m_YesButton.gameObject.SetActive(false);
					m_NoButton.gameObject.SetActive(false);
					m_CloseButton.gameObject.SetActive(false);
					m_EdgeButton.enabled = false;
					m_NextObject.SetActive(false);
					m_TutorialNextObject.SetActive(false);
                    IsAlwaysDisplay = false;
                    break;
                case MessageBoxType.MESSAGE_BOX_TYPE_NONE_DISPLAY_ALWAYS:
                    m_OKButton.gameObject.SetActive(false);
                    m_YesButton.gameObject.SetActive(false);
                    m_NoButton.gameObject.SetActive(false);
                    m_CloseButton.gameObject.SetActive(false);
                    m_EdgeButton.enabled = false;
                    m_NextObject.SetActive(false);
                    m_TutorialNextObject.SetActive(false);
                    IsAlwaysDisplay = true;
                    // The first hide happens m_DisplayTime seconds from now; every other type
                    // switches the always-display timer off.
                    m_NextTriggeredTime = Time.time + m_DisplayTime;
                    break;
                }

				m_MessageBoxTypeObject = type;
			}
		}

		public void SetPanelPosition(Vector3 position)
		{
			if (m_LayoutPanel != null)
			{
				m_LayoutPanel.transform.localPosition = position;
			}
		}

        /// <summary>
        /// Takes effect at the next visibility flip; an already scheduled m_NextTriggeredTime is
        /// not moved. SetDisplayInterval works the same way.
        /// </summary>
        public void SetDisplayTime(float displayTime)
        {
            m_DisplayTime = displayTime;
        }

        public void SetDisplayInterval(float displayInterval)
        {
            m_DisplayInterval = displayInterval;
        }

        public void SetOKButtonText(string text)
        {
            if (m_OKButtonText != null)
            {
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;

                m_OKButtonText.text = tmpText;
            }
        }

        public void SetYesButtonText(string text)
        {
            if (m_YesButtonText != null)
            {
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;

                m_YesButtonText.text = tmpText;
            }
        }

        public void SetNoButtonText(string text)
        {
            if (m_NoButtonText != null)
            {
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;

                m_NoButtonText.text = tmpText;
            }
        }

        /// <summary>
        /// Returns the last object placed by SetContentByPrefab, or null if none has been placed.
        /// </summary>
        public GameObject GetContentGameObject()
        {
            return m_ContentObject;
        }

        public GameObject SetContentByName(string contentPath, string contentName)
        {
            // The path is plain concatenation, so contentPath must already end with its separator.
            GameObject contentPrefab = Resources.Load(string.Format("{0}{1}", contentPath, contentName)) as GameObject;

            return SetContentByPrefab(contentPrefab);
        }

        /// <summary>
        /// Any existing children of the content panel are destroyed before the new instance is
        /// added. If the panel or prefab is null, nothing changes and the previous content object
        /// is returned.
        /// </summary>
        public GameObject SetContentByPrefab(GameObject prefab)
        {
            if(m_ContentPanel != null && prefab!=null)
            {
                // destroy
                foreach (Transform child in m_ContentPanel.transform)
                {
                    // Destroy is deferred, so the old children still exist under the panel until
                    // the end of this frame.
                    GameObject.Destroy(child.gameObject);
                }

                // assign
                m_ContentObject = GameObject.Instantiate(prefab);
                if (m_ContentObject != null)
                {
                    m_ContentObject.transform.SetParent(m_ContentPanel.transform, false);
                    m_ContentObject.transform.localScale = Vector3.one;
                }
            }

            return m_ContentObject;
        }

        public void SetLayoutHeight(int height)
        {
            if (m_LayoutPanel != null)
            {
                // Very Important For Message Box Company with Page Content
                RectTransform rectTransform = m_LayoutPanel.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    // The x component of sizeDelta takes the current rect width, which preserves
                    // the width when the panel's horizontal anchors coincide; only the height
                    // really changes.
                    rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, height);
                }
            }
        }

        public void SetEdgeButtonActive(bool active)
        {
            if (m_EdgeButton != null)
            {
                m_EdgeButton.enabled = active;
            }
        }

		/// <summary>
		/// These arguments are localization keys; if a key is missing, the key itself becomes the
		/// label.
		/// </summary>
		protected void ResetButton()
		{
			SetOKButtonText("id_ok");
			SetYesButtonText("id_yes");
			SetNoButtonText("id_no");
		}
	}
}
