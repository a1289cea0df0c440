using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A scrolling list of FriendItem rows built from FriendSystem: the invitations on an
    /// InvitedFriendListPage, the friends on any other page. Row taps go to OnItemClick and hero
    /// face taps to OnItemFaceClick, read when the tap happens.
    /// </summary>
    public class FriendListUI : MonoBehaviour
    {
        /// <summary>
        /// Creates the rows from its ItemTemplate, which carries a FriendItem; the scroll window
        /// among the children when none is set.
        /// </summary>
        public ScrollWindow ScrollWindow = null;

        public bool HeroIconLinkHeroDetail = false;
        public FriendItem.FnOnButtonClick OnItemClick = null;
        public FriendItem.FnOnFaceClick OnItemFaceClick = null;

        private List<FriendItem> m_Items = new List<FriendItem>();
        private bool m_ShowLastLoginTime = false;

        private void Awake()
        {
            if (null == ScrollWindow)
            {
                ScrollWindow = GetComponentInChildren<ScrollWindow>();
            }
        }

        /// <summary>
        /// Rebuilds every row from the FriendSystem list.
        /// </summary>
        public void InitData()
        {
            BuildItems(null);
        }

        /// <summary>
        /// From now on each row also shows when the player last logged in.
        /// </summary>
        public void ShowLastLoginTime()
        {
            m_ShowLastLoginTime = true;
            foreach (FriendItem item in m_Items)
            {
                item.ShowLastLoginTime(true);
            }
        }

        /// <summary>
        /// Removes the row of this player; the other rows are rebuilt from the FriendSystem list.
        /// </summary>
        public void DeleteItem(FriendInfo info)
        {
            if (null != info)
            {
                BuildItems(info.PlayerID);
            }
        }

        public void ClearItems()
        {
            if (null != ScrollWindow)
            {
                ScrollWindow.ClearItems();
                ScrollWindow.UpdateContentRectSize();
            }
            m_Items.Clear();
        }

        private List<FriendInfo> GetSourceList()
        {
            if (null != GetComponentInParent<InvitedFriendListPage>())
            {
                return FriendSystem.Instance.InvitedList;
            }
            return FriendSystem.Instance.Friends;
        }

        private void BuildItems(string skippedPlayerID)
        {
            ClearItems();
            if (null == ScrollWindow)
            {
                return;
            }

            foreach (FriendInfo info in GetSourceList())
            {
                if (null == info || info.PlayerID == skippedPlayerID)
                {
                    continue;
                }
                GameObject itemGo = ScrollWindow.CreateItem();
                if (null == itemGo)
                {
                    continue;
                }
                FriendItem item = itemGo.GetComponent<FriendItem>();
                if (null != item)
                {
                    item.HeroIconLinkHeroDetail = HeroIconLinkHeroDetail;
                    item.OnButtonClick = HandleItemClick;
                    item.OnFaceClick = HandleItemFaceClick;
                    item.ShowLastLoginTime(m_ShowLastLoginTime);
                    item.Info = info;
                    m_Items.Add(item);
                }
            }

            ScrollWindow.UpdateContentRectSize();
            ScrollWindow.SetToItem(0);
        }

        private void HandleItemClick(GameObject source)
        {
            if (null != OnItemClick)
            {
                OnItemClick(source);
            }
        }

        /// <summary>
        /// Without an OnItemFaceClick the row opens the hero's detail page itself when
        /// HeroIconLinkHeroDetail is set.
        /// </summary>
        private void HandleItemFaceClick(FriendInfo info)
        {
            if (null != OnItemFaceClick)
            {
                OnItemFaceClick(info);
            }
            else if (HeroIconLinkHeroDetail)
            {
                foreach (FriendItem item in m_Items)
                {
                    if (item.Info == info)
                    {
                        item.OpenHeroDetailPage();
                        break;
                    }
                }
            }
        }
    }
}
