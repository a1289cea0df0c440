/*
 * One row in the soul exchange list. Assigning Data clears the cached unit and redraws the name,
 * cost, icon and timer visibility. Update shows the time left until the trigger's end date each
 * frame and hides the timer once that date has passed. The exchange and detail clicks are passed
 * to their delegates with the item itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class SoulExchangeItem : MonoBehaviour
    {
        public delegate void FnSoulExchangeClicked(SoulExchangeItem item);
        public delegate void FnHeroDetailClicked(SoulExchangeItem item);

        private StoreUnitData m_Data;
        private UnitContent m_Unit;

        public Text Name;
        public Text Cost;
        public Image Image;
        public Button Exchange;
        public int ItemIndex;

        public GameObject TimeSet;
        public Text TimeText;

        public FnSoulExchangeClicked OnSoulExchangeClicked;
        public FnHeroDetailClicked OnHeroDetailClicked;

        public string ItemName
        {
            get
            {
                if( m_Unit != null )
                {
                    return ContentLocaleTable.GetUnitName(m_Unit.baseContent.id);
                }

                return string.Empty;
            }
        }

        public StoreUnitData Data
        {
            set
            {
                m_Data = value;
                // The cached unit is cleared before UpdateUI so that the Unit getter looks up the
                // unit for the new data.
                m_Unit = null;
                UpdateUI();
            }
            get
            {
                return m_Data;
            }
        }

        /// <summary>
        /// The unit is looked up lazily once and cached; replacing Data clears the cache.
        /// </summary>
        public UnitContent Unit
        {
            get
            {
                if( m_Unit == null && m_Data != null)
                {
                    m_Unit = ContentManager.Instance.GetUnitContent(m_Data.id);
                }

                return m_Unit;
            }
        }

        public void UpdateUI()
        {
            if (Unit != null)
            {
                Name.text = ContentLocaleTable.GetUnitName( m_Unit.baseContent.id );
                // A sale price of -1 or below falls back to the normal cost; e.g. onsale 80 with
                // cost 100 shows 80, and onsale -1 shows 100.
                var cost = ( m_Data.onsale > -1 ) ? m_Data.onsale : m_Data.cost;
                Cost.text = cost.ToString();

                string iconImagename = ContentManager.Instance.GetUnitIconName(Unit.baseContent.id);

                ContentResLoadManager.Instance.LoadImage(iconImagename, Image);
            }

            if ( null != TimeSet)
            {
                // The timer is shown only when there is data with dateEnabled set; Update can
                // still hide it later.
                TimeSet.SetActive(null != Data && Data.dateEnabled);
            }
        }

        public void OnExchangeClicked()
        {
            if (OnSoulExchangeClicked != null)
            {
                OnSoulExchangeClicked(this);
            }
        }

        public void OnDetailClicked()
        {
            if (OnHeroDetailClicked != null)
            {
                OnHeroDetailClicked(this);
            }
        }

        void Update()
        {
            if (null != Data && null != Data.trigger)
            {            
                var strEndDate = Data.trigger.endDate;
				// The end date is built with seconds set to 0 and compared with server time, so
				// the countdown stops at the start of the end minute.
				var dtEndDate = new System.DateTime(strEndDate.year, strEndDate.month, strEndDate.day, strEndDate.hours, strEndDate.minutes, 0);
                if (dtEndDate >= ServerTimeSystem.CurrentServerTime)
                {
                    string strTimeFormat;
                    string timeString;
					// If the "id_time_left" format exists, the remaining time is placed into it;
					// otherwise the bare localized time string is shown.
					if (SSLocalization.Instance.TryGetString("id_time_left", out strTimeFormat))
                    {
                        timeString = string.Format(strTimeFormat, UIUtility.GetLocalizedTimeString(dtEndDate - ServerTimeSystem.CurrentServerTime));
                    }
                    else
                    {
                        timeString = UIUtility.GetLocalizedTimeString(dtEndDate - ServerTimeSystem.CurrentServerTime);
                    }

                    if ( null != TimeText)
                    {
                        TimeText.text = timeString;
                    }
                }
                else
                {
                    // After the end date passes, the timer is hidden once; the activeInHierarchy
                    // check skips further SetActive calls on later frames.
                    if ( null != TimeSet && TimeSet.activeInHierarchy)
                    {
                        TimeSet.SetActive(false);
                    }
                }
            }
        }
    }
}
