using UnityEngine;
using System;

namespace GalriVo.Inverse
{
    public class FriendInfo
    {
        public FriendInfo()
        {
            // Fake data for debug scene
            PlayerID = "wfwaeggh";
            PlayerLevel = 1;
            PlayerName = "Lana";
            LastLoginTime = new TimeSpan(123456789);
            // Uses the bag's first hero itself, and the EquipmentLevel assignment below writes
            // level 0 onto that hero's equipment if it has one.
            LeaderHeroInfo = BagSystem.Instance.BagInfoObject.GetFirstHero();
            EquipmentID = 0;
            EquipmentLevel = 0;
        }
        public FriendInfo(RecoverableGameData.FriendInfoSaveData saveData)
        {
            if (saveData != null)
            {
                PlayerID = saveData.PlayerID;
                PlayerLevel = saveData.PlayerLevel;
                PlayerName = saveData.PlayerName;
                LastLoginTime = saveData.LastLoginTime;
                // No hero is built from save data, so ItemID, UnitLevel and UnlockSkillNumber read
                // 0.
                LeaderHeroInfo = null;

                EquipmentID = saveData.EquipmentID;
                EquipmentLevel = saveData.EquipmentLevel;
            }
        }
        public FriendInfo(DetailFriendDataSchema data)
        {
            PlayerID = data.PlayerID;
            PlayerLevel = data.PlayerLevel;
            PlayerName = data.PlayerName;
            // Converts seconds to a TimeSpan: 90 gives 1 minute 30 seconds.
            LastLoginTime = TimeSpan.FromSeconds(data.LastLoginTime);
            // create a simulated hero info.
            LeaderHeroInfo = new HeroInfo();
            LeaderHeroInfo.ItemID = data.ItemID;
            LeaderHeroInfo.Level = data.UnitLevel;
            LeaderHeroInfo.UnlockAbilityIndex = data.UnlockSkillNumber;

            // Set after the hero exists so the setter can give it a new EquipmentInfo with this
            // item ID; an ID of 0 leaves the hero's equipment untouched.
            EquipmentID = data.EquipmentID;
            EquipmentLevel = data.EquipmentLevel;
            if (LeaderHeroInfo != null && data.EquipmentData != null && data.EquipmentData.PropertyIDList != null)
            {
                LeaderHeroInfo.EquipmentInfoObject.Level = EquipmentLevel;
                foreach (uint propertyID in data.EquipmentData.PropertyIDList)
                {
                    // The IDs are only stored here; ApplyEquipmentProperty below turns them into
                    // properties.
                    LeaderHeroInfo.EquipmentInfoObject.AddPropertyID(propertyID);
                }
            }
            ApplyEquipmentProperty();
        }
        public FriendInfo(FriendInfo rhs)
        {
            PlayerID = rhs.PlayerID;
            PlayerLevel = rhs.PlayerLevel;
            PlayerName = rhs.PlayerName;
            LastLoginTime = rhs.LastLoginTime;
            // The hero is shared with rhs, not copied. Its EquipmentInfoObject is kept as is,
            // so the ID is stored directly rather than through the EquipmentID setter.
            LeaderHeroInfo = rhs.LeaderHeroInfo;

            m_EquipmentID = rhs.EquipmentID;
            EquipmentLevel = rhs.EquipmentLevel;
            // Rebuilds the properties on the shared hero, so rhs sees the result too.
            ApplyEquipmentProperty();
        }

        #region Properties
        public string PlayerID { get; private set; }
        public int PlayerLevel { get; private set; }
        public string PlayerName { get; private set; }
        public TimeSpan LastLoginTime { get; private set; }
        public HeroInfo LeaderHeroInfo { get; private set; }
        public UInt32 ItemID { get { return LeaderHeroInfo != null ? LeaderHeroInfo.ItemID : 0; } }
        public int UnitLevel { get { return LeaderHeroInfo != null ? LeaderHeroInfo.Level : 0; } }
        public int UnlockSkillNumber { get { return LeaderHeroInfo != null ? LeaderHeroInfo.UnlockAbilityIndex : 0; } }
        /// <summary>
        /// Asks FriendSystem on every read, so the result follows the current friend list.
        /// </summary>
        public bool IsFriend { get { return FriendSystem.Instance.IsFriendExisted(PlayerID); } }
        private UInt32 m_EquipmentID;
        private int m_EquipmentLevel;
        /// <summary>
        /// A nonzero ID with a hero present replaces the hero's equipment with a new EquipmentInfo
        /// holding just that ItemID. An ID of 0 or a missing hero changes nothing, not even the
        /// stored ID.
        /// </summary>
        public UInt32 EquipmentID { get{ return m_EquipmentID; } private set{ if (value != 0 && LeaderHeroInfo != null) { LeaderHeroInfo.EquipmentInfoObject = new EquipmentInfo(); LeaderHeroInfo.EquipmentInfoObject.ItemID = value; m_EquipmentID = value; } } }
        /// <summary>
        /// The level is always stored, and copied to the hero's equipment when both the hero and
        /// its equipment exist.
        /// </summary>
        public int EquipmentLevel{ get{ return m_EquipmentLevel; } private set{ m_EquipmentLevel = value; if (LeaderHeroInfo != null && LeaderHeroInfo.EquipmentInfoObject != null){ LeaderHeroInfo.EquipmentInfoObject.Level = m_EquipmentLevel; }} }
        #endregion

        public FriendInfo Clone()
        {
            return new FriendInfo(this);
        }
        protected void ApplyEquipmentProperty()
        {
            // The equipment's properties are rebuilt before the hero's own ApplyEquipmentProperty
            // call, so that call works on the fresh list.
            if (LeaderHeroInfo != null && LeaderHeroInfo.EquipmentInfoObject != null)
            {
                LeaderHeroInfo.EquipmentInfoObject.ApplyPropertyList();
                LeaderHeroInfo.ApplyEquipmentProperty();
            }
        }
    }
}
