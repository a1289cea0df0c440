/*
 * Displays one mail in the mailbox list. Assigning Info redraws the title, the unread marker, the
 * attachment marker and the elapsed time since the mail was added. OnItemClick passes the item to
 * the OnMailItemClick delegate that MailBoxPage sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Mail item. For view a mail in the mailbox list.
    /// </summary>
    public class MailItem : MonoBehaviour
    {
        public delegate void FnOnItemClick(MailItem item);

        private MailInfo m_Info;
        public MailInfo Info
        {
            get
            {
                return m_Info;
            }
            set
            {
                m_Info = value;
                // Assigning Info redraws at once, so the UI fields must already be linked when it
                // is set.
                UpdateUI();
            }
        }


        public Text Title;
        public GameObject IsNew;
        public GameObject Add;
        public Text AddTime;
        public FnOnItemClick OnMailItemClick;

        

        public void UpdateUI()
        {
            if (m_Info != null)
            {
                Title.text = m_Info.DefaultTitle;
                if (IsNew != null)
                {
                    IsNew.SetActive(!m_Info.IsRead);
                }
                if (Add != null)
                {
                    // The attachment marker shows when any of gold, soul or crystal is positive,
                    // or when the hero or material list is not empty.
                    Add.SetActive(
                        m_Info.Gold > 0 ||
                        m_Info.Soul > 0 ||
                        m_Info.Crystal > 0 ||
                        m_Info.HeroList.Count > 0 ||
                        m_Info.MaterialList.Count > 0);
                }
                if(AddTime != null)
                {
                    // The localized format string receives the elapsed time since AddTime as its
                    // first argument.
                    AddTime.text = string.Format(SSLocalization.Instance.GetString("id_shared_lastaddmail_0"), UIUtility.GetDeltaTimeStringByNow(m_Info.AddTime));
                }
            }
        }

        public void OnItemClick()
        {
            // With no delegate set, a click is ignored.
            if (OnMailItemClick != null)
            {
                OnMailItemClick(this);
            }
        }
    }
}
