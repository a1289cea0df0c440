using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One row of a friend, stranger, invitation or helper list: the player's leader hero, name
    /// and level. A tap on the row calls OnButtonClick; a tap on the hero face calls OnFaceClick,
    /// or opens the hero's detail page when HeroIconLinkHeroDetail is set.
    /// </summary>
    public class FriendItem : MonoBehaviour
    {
        public delegate void FnOnButtonClick(GameObject source);
        public delegate void FnOnFaceClick(FriendInfo info);

        public Image HeroFace = null;
        public Image HeroRank = null;
        public Image HeroClass = null;
        public Text HeroLevel = null;
        public Text PlayerName = null;
        public Text PlayerLevel = null;
        public Text LastLoginTime = null;
        /// <summary>
        /// Shown for a player who is a friend.
        /// </summary>
        public GameObject FriendMark = null;
        public GameObject RewardNode = null;
        public Text RewardText = null;
        /// <summary>
        /// The row's button; the one on this object when none is set.
        /// </summary>
        public Button ItemButton = null;
        public Button HeroFaceButton = null;

        public bool HeroIconLinkHeroDetail = false;
        public FnOnButtonClick OnButtonClick = null;
        public FnOnFaceClick OnFaceClick = null;

        private FriendInfo m_Info = null;
        private bool m_ShowLastLoginTime = false;

        /// <summary>
        /// Setting it redraws the row.
        /// </summary>
        public FriendInfo Info
        {
            get { return m_Info; }
            set
            {
                m_Info = value;
                UpdateUI();
            }
        }

        private void Awake()
        {
            if (null == ItemButton)
            {
                ItemButton = GetComponent<Button>();
            }
            if (null != ItemButton)
            {
                ItemButton.onClick.AddListener(OnItemClick);
            }
            if (null != HeroFaceButton)
            {
                HeroFaceButton.onClick.AddListener(OnHeroFaceClick);
            }
        }

        public void UpdateUI()
        {
            if (null == m_Info)
            {
                return;
            }

            UIImageFormat.UIImageGrounp imageGroup = new UIImageFormat.UIImageGrounp();
            imageGroup.Icon = HeroFace;
            imageGroup.Rank = HeroRank;
            imageGroup.Class = HeroClass;
            UIImageFormat.UpdateImagesWithHeroInfo(m_Info.LeaderHeroInfo, imageGroup);

            if (null != HeroLevel)
            {
                HeroLevel.text = string.Format("LV: {0}", m_Info.UnitLevel);
            }
            if (null != PlayerName)
            {
                PlayerName.text = m_Info.PlayerName;
            }
            if (null != PlayerLevel)
            {
                PlayerLevel.text = m_Info.PlayerLevel.ToString();
            }
            if (null != FriendMark)
            {
                FriendMark.SetActive(m_Info.IsFriend);
            }
            if (null != LastLoginTime)
            {
                LastLoginTime.gameObject.SetActive(m_ShowLastLoginTime);
                if (m_ShowLastLoginTime)
                {
                    LastLoginTime.text = FriendSystem.Instance.GetLastLoginTimeString(m_Info.LastLoginTime);
                }
            }
        }

        /// <summary>
        /// Shows what choosing this player as helper gives: the friend bonus for a friend, the
        /// adventurer bonus for anyone else.
        /// </summary>
        public void SetReward()
        {
            if (null == m_Info)
            {
                return;
            }
            if (null != RewardNode)
            {
                RewardNode.SetActive(true);
            }
            if (null != RewardText)
            {
                int bonus = m_Info.IsFriend ? FriendSystem.Instance.FriendBonus : FriendSystem.Instance.AdvanturerBonus;
                RewardText.text = bonus.ToString();
            }
        }

        public void ShowLastLoginTime(bool show)
        {
            m_ShowLastLoginTime = show;
            UpdateUI();
        }

        public void OnItemClick()
        {
            if (null != OnButtonClick)
            {
                OnButtonClick(gameObject);
            }
        }

        public void OnHeroFaceClick()
        {
            if (null == m_Info)
            {
                return;
            }
            if (null != OnFaceClick)
            {
                OnFaceClick(m_Info);
            }
            else if (HeroIconLinkHeroDetail)
            {
                OpenHeroDetailPage();
            }
        }

        /// <summary>
        /// Pushes the detail page of the player's leader hero on the page system of the page this
        /// row is on. Its PageID is "id: " and the player ID, which HeroDetailPage looks up in
        /// FriendSystem.
        /// </summary>
        public void OpenHeroDetailPage()
        {
            UIPage page = GetComponentInParent<UIPage>();
            if (null != m_Info && null != page && null != page.PageSystem)
            {
                System.Collections.ArrayList param = new System.Collections.ArrayList();
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN);
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                page.PageSystem.PushPage("HeroDetailPage", "id: " + m_Info.PlayerID, false, param,
                    UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }
    }
}
