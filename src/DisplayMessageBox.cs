using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Display Message Box
	/// </summary>
	[ActionCategory("UI")]
	[Tooltip("Display MessageBox")]
    public class DisplayMessageBox : FsmStateAction
    {
        /// <summary>
        /// Message Title
        /// </summary>
        public FsmString MessageTitle;

        /// <summary>
        /// Message Text
        /// </summary>
        public FsmString MessageText;

        /// <summary>
        /// Is For Tutorial Used
        /// </summary>
        public FsmBool IsForTutorialUsed = true;

        /// <summary>
        /// Is Display
        /// </summary>
        public FsmBool IsDisplay = true;

        /// <summary>
        /// Message Type
        /// </summary>
        public MessageBoxComponent.MessageBoxType MessageTypeObject = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK;

        /// <summary>
        /// Frame Type
        /// </summary>
        public MessageBoxComponent.FrameType FrameTypeObject;

        /// <summary>
        /// Automatically hide at the time of display.
        /// Unit: second
        /// </summary>
        public FsmFloat DisplayTime = 3.0f;

        /// <summary>
        /// Once the MessageBox is hidden, it will automatically display after DisplayInterval seconds
        /// </summary>
        public FsmFloat DisplayInterval = 5.0f;

        /// <summary>
        /// The event to send when Close MessageBox
        /// </summary>
        [Tooltip("Event to send when the Close button is pressed.")]
        public FsmEvent CloseButtonEvent;

        /// <summary>
        /// The event to send when close Yes MessageBox
        /// </summary>
        [Tooltip("Event to send when the Yes button is pressed.")]
        public FsmEvent YesButtonEvent;

        /// <summary>
        /// The event to send when close No MessageBox
        /// </summary>
        [Tooltip("Event to send when the No button is pressed.")]
        public FsmEvent NoButtonEvent;

        /// <summary>
        /// The event to send when close OK MessageBox
        /// </summary>
        [Tooltip("Event to send when the OK button is pressed.")]
        public FsmEvent OKButtonEvent;

        // <summary>
        // The game object of MessageBox
        // </summary>
        protected GameObject m_MessageBoxObject;

        // <summary>
        // The game component of MessageBox
        // </summary>
        protected MessageBoxComponent m_MessageBoxComponentObject;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            if (IsForTutorialUsed.Value)
            {
                // The tutorial box is a fixed object already in the scene; otherwise a new box is
                // created each time the action is entered.
                m_MessageBoxObject = GameObject.Find("TutorialObjectList/MessageBox");
                if (null != m_MessageBoxObject) m_MessageBoxComponentObject = m_MessageBoxObject.GetComponent<MessageBoxComponent>();
            }
            else
            {
                m_MessageBoxComponentObject = MessageBoxComponent.CreateMessageBox("MessageBox");
            }

            if (null != m_MessageBoxComponentObject)
            {
                if (IsDisplay.Value)
                {
                    m_MessageBoxComponentObject.SetMessageBoxActive(true);

                    m_MessageBoxComponentObject.SetDisplayTime(DisplayTime.Value);
                    m_MessageBoxComponentObject.SetDisplayInterval(DisplayInterval.Value);

                    m_MessageBoxComponentObject.SetFrameType(FrameTypeObject);
                    m_MessageBoxComponentObject.SetMessageBoxType(MessageTypeObject);

                    string title;
                    // The title and text are first looked up as localization keys, and the raw
                    // string is shown when no entry exists.
                    if (!SSLocalization.Instance.TryGetString(MessageTitle.Value, out title))
                    {
                        title = MessageTitle.Value;
                    }
                    m_MessageBoxComponentObject.SetTitle(title);

                    string content;
                    if (!SSLocalization.Instance.TryGetString(MessageText.Value, out content))
                    {
                        content = MessageText.Value;
                    }

                    if (IsForTutorialUsed.Value)
                    {
                        m_MessageBoxComponentObject.SetTutorialContentText(content);
                    }
                    else
                    {
                        m_MessageBoxComponentObject.SetContentText(content);
                    }

                    // A box of the always-displayed type gets no button handlers. Any handlers set
                    // by an earlier run stay attached to the reused tutorial box.
                    if (MessageTypeObject != MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE_DISPLAY_ALWAYS)
                    {
                        // Each handler captures this action's Fsm, so a button pressed later fires
                        // the event in whichever state machine last showed the box.
                        m_MessageBoxComponentObject.HandleCloseEventDelegate = () => { Fsm.Event(CloseButtonEvent); };

                        m_MessageBoxComponentObject.HandleYesEventDelegate = () => { Fsm.Event(YesButtonEvent); };

                        m_MessageBoxComponentObject.HandleNoEventDelegate = () => { Fsm.Event(NoButtonEvent); };

                        m_MessageBoxComponentObject.HandleOKEventDelegate = () => { Fsm.Event(OKButtonEvent); };
                    }
                }
                else
                {
                    // Hiding also resets the type to NONE, so the next show has to set the type
                    // again.
                    m_MessageBoxComponentObject.SetMessageBoxActive(false);
                    m_MessageBoxComponentObject.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE);
                }

                // Finish is called only when a box component was found or created; otherwise the
                // action stays active with no update.
                Finish();
            }
        }
    }
}
