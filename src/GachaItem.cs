/*
 * Shows one store gacha entry from its StoreGachaData: Init fills the name, background image, cost
 * icon and cost text once, and Update refreshes the countdown every frame while the entry has an
 * end date. A click passes the entry's GachaID to OnGachaButtonClick. Every property falls back to
 * 0, an empty string or false while Data is null, so Init and Update can run before data is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using GalriVo;

namespace GalriVo.Inverse
{
    public class GachaItem : MonoBehaviour
    {
        public Image Background = null;

        public Text GachaNameText = null;

        public Button Click = null;

        public GameObject TimeSet = null;

        public Text TimeText = null;

        public ImageSpriteLoader CostTypeSprite = null;

        public Text Cost = null;

        public StoreGachaData Data = null;

        /// <summary>
        /// Called with GachaID on click; while it is null, clicks do nothing and play no sound.
        /// </summary>
        public System.Action<int> OnGachaButtonClick = null;

        public int GachaID { get { return Data != null ? Data.id : 0; } }

        public string Name { get { return Data != null ? ContentLocaleTable.GetGachaName(Data.id) : string.Empty; } }

        public int CostType { get { return Data != null ? Data.costType : 0; } }

        public int CostValue { get { return Data != null ? Data.costValue : 0; } }

        public bool Enable { get { return Data != null ? Data.enabled : false; } }

        public int ImageID { get { return Data != null ? Data.image : 0; } }

        public void Init()
        {
            if(TimeSet != null)
                TimeSet.SetActive(Data != null && Data.dateEnabled);
            if(GachaNameText != null)
                GachaNameText.text = Name;
            // An ImageID of zero or less leaves the background as it is.
            if(Background != null && ImageID > 0)
            {
                string image_name = ContentManager.Instance.GetImageName(ImageID);
                ContentResLoadManager.Instance.LoadImage(image_name, Background);
            }
            if(null != CostTypeSprite)
            {
                // Cost type 2 gets the gold icon; every other cost type, including 0 when Data is
                // null, gets the crystal icon.
                CostTypeSprite.SpriteName = (CostType == 2) ? "UI_Icon_Gold" : "UI_Icon_Crystal01";
                CostTypeSprite.LoadImage();
            }
            if(null != Cost)
            {
                // A cost of zero shows the localized free label instead of the number "0".
                Cost.text = ((CostValue == 0) ? SSLocalization.Instance.GetString("id_gacha_free_cost") : CostValue.ToString());
            }
        }

        public void OnButtonClick()
        {
            if(OnGachaButtonClick != null)
            {
                OnGachaButtonClick(GachaID);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }

        void Update()
        {
            if(Data != null)
            {
                if(Data.dateEnabled)
                {
                    var date = Data.date;
                    // The end time is built to the minute with seconds set to zero, and it is
                    // compared directly against the server time.
                    System.DateTime end = new System.DateTime(date.year, date.month, date.day, date.hours, date.minutes, 0);
                    if(end >= ServerTimeSystem.CurrentServerTime)
                    {
                         string time_string;
                         // When the localized template exists, the remaining time is put into it;
                         // for example, 30 minutes left puts the localized string for that
                         // 30-minute span into "id_time_left". Without the template, the bare time
                         // string is shown.
                         if(SSLocalization.Instance.TryGetString("id_time_left", out time_string))
                         {
                             time_string = string.Format(time_string, UIUtility.GetLocalizedTimeString(end - ServerTimeSystem.CurrentServerTime));
                         }
		                 else
		                 {
			                 time_string = UIUtility.GetLocalizedTimeString(end - ServerTimeSystem.CurrentServerTime);
		                 }

                        if(null != TimeText)
                            TimeText.text = time_string;
                    }
                    else
                    {
                        // Once the end time has passed, the timer group is hidden; the
                        // activeInHierarchy check avoids calling SetActive again on later frames.
                        if(null != TimeSet && TimeSet.activeInHierarchy)
                            TimeSet.SetActive(false);
                    }
                }
            }
        }
    }
}
