/*
 * Holds the player's currency counts and owned units, split into heroes, materials and equipment,
 * each kept in a dictionary keyed by GUID. AddUnit sorts incoming bag records into one of the
 * three maps by the unit category found in ContentManager. Lookups either search the maps by GUID
 * or scan them by ItemID. Capacity is MaxItemCount, set from outside and compared with the
 * combined count. SetupHeroesEquipment links heroes only to equipment already in the bag, so it
 * belongs after all units have been added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse{
    public class BagInfo
    {
        /// <summary>
        /// バッグサイズ（ユーザーレベル）
        /// </summary>
        public int MaxItemCount;
        public uint Gold;
        public uint Crystal;
        public uint Soul;

        /// <summary>
        /// Upper bound for MaxItemCount itself, read only by IsReachedBagLimitSize.
        /// </summary>
        private static readonly int m_MaxBagSize = 500;
        private Dictionary<UInt64, HeroInfo> m_HeroMap = new Dictionary<UInt64, HeroInfo>();
        private Dictionary<UInt64, MaterialInfo> m_MaterialMap = new Dictionary<UInt64, MaterialInfo>();
        private Dictionary<UInt64, EquipmentInfo> m_EquipmentMap = new Dictionary<UInt64, EquipmentInfo>();

        /// <summary>
        /// GUIDs added by RecordItemFirst and emptied by RemoveItemFirst; duplicates are not
        /// filtered.
        /// </summary>
        public List<ulong> FirstItemGUIDs = new List<ulong>();

        /// <summary>
        // 英雄のリスト
        /// </summary>
        public Dictionary<UInt64, HeroInfo>.ValueCollection HeroList { get { return m_HeroMap.Values; } }
        /// <summary>
        /// 素材のリスト
        /// </summary>
        public Dictionary<UInt64, MaterialInfo>.ValueCollection MaterialList { get { return m_MaterialMap.Values; } }
        /// <summary>
        /// 装備品のリスト
        /// </summary>
        public Dictionary<UInt64, EquipmentInfo>.ValueCollection EquipmentList { get { return m_EquipmentMap.Values; } }
        /// <summary>
        /// 所持弾協数
        /// </summary>
        public int ItemCount { get { return m_HeroMap.Count + m_MaterialMap.Count + m_EquipmentMap.Count; } }

        /// <summary>
        /// バッグがマックスに達しているかの判定
        /// </summary>
        // Check whether the bag capacity has reached its limit.
        public bool IsReachedBagLimitSize
        {
            get
            {
                // Compares capacity, not contents; a MaxItemCount of 500 or more gives true even
                // with an empty bag.
                return MaxItemCount >= m_MaxBagSize;
            }
        }

        /// <summary>
        /// Adds the first matching hero and the first matching material, but every equipment with
        /// this ItemID, since the equipment loop has no break; e.g. two owned copies of one
        /// equipment add two GUIDs.
        /// </summary>
        public void RecordItemFirst(uint itemID)
        {
            foreach(HeroInfo item in this.m_HeroMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    FirstItemGUIDs.Add(item.GUID);
                    break;
                }
            }
            foreach(MaterialInfo item in this.m_MaterialMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    FirstItemGUIDs.Add(item.GUID);
                    break;
                }
            }
            foreach(EquipmentInfo item in this.m_EquipmentMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    FirstItemGUIDs.Add(item.GUID);
                }
            }
        }

        public void RemoveItemFirst()
        {
            this.FirstItemGUIDs.Clear();
            Debug.Log("RemoveItemFirst is called");
        }

        /// <summary>
        /// バッグのモデルをクリアする
        /// </summary>
        public void ClearBag()
        {
            // Currency, MaxItemCount and FirstItemGUIDs are left as they are.
            m_HeroMap.Clear();
            m_MaterialMap.Clear();
            m_EquipmentMap.Clear();
        }

        /// <summary>
        /// 英雄のGUID存在チェック
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public bool IsHeroExisted(UInt64 GUID)
        {
            return m_HeroMap.ContainsKey(GUID);
        }
        /// <summary>
        /// 素材のGUID存在チェック
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public bool IsMaterialExisted(UInt64 GUID)
        {
            return m_MaterialMap.ContainsKey(GUID);
        }
        /// <summary>
        /// 装備品のGUID存在チェック
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public bool IsEquipmentExisted(UInt64 GUID)
        {
            return m_EquipmentMap.ContainsKey(GUID);
        }
        /// <summary>
        /// 引数のGUIDの弾協は何れかのバッグに相当するかの判定
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public bool IsUnitExisted(UInt64 GUID)
        {
            if(IsHeroExisted(GUID))
            {
                return true;
            }
            if(IsMaterialExisted(GUID))
            {
                return true;
            }
            if(IsEquipmentExisted(GUID))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ユニットの存在を判定する
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public bool IsItemExisted(uint itemID)
        {
            // Scans all three maps by content ItemID, unlike the GUID checks above, which are
            // single lookups.
            foreach(HeroInfo item in this.m_HeroMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    return true;
                }
            }
            foreach(MaterialInfo item in this.m_MaterialMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    return true;
                }
            }
            foreach(EquipmentInfo item in this.m_EquipmentMap.Values)
            {
                if(item.ItemID == itemID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 自分Bagの中で、NEWが存在するか？
        /// </summary>
        public bool IsNewItemExisted()
        {
            // True as soon as any unit in any map is flagged new.
            foreach(HeroInfo item in this.m_HeroMap.Values)
            {
                if(item.IsNew)
                {
                    return true;
                }
            }
            foreach(MaterialInfo item in this.m_MaterialMap.Values)
            {
                if(item.IsNew)
                {
                    return true;
                }
            }
            foreach(EquipmentInfo item in this.m_EquipmentMap.Values)
            {
                if(item.IsNew)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsFull()
        {
            // Combined count of the three maps against capacity; e.g. 30 heroes, 50 materials and
            // 20 equipment with MaxItemCount 100 is full. With MaxItemCount 0 it is always full.
            return (ItemCount >= MaxItemCount);
        }
        /// <summary>
        /// バッグへ弾協したデータを追加する
        /// </summary>
        /// <param name="data"></param>
        public void AddUnit(BagItemSchema data)
        {
            if(data != null)
            {
                // The category comes from content data. An unknown ItemID leaves unitCategory
                // empty, and any category outside the three cases drops the record without notice.
                UnitContent unitContent = ContentManager.Instance.GetUnitContent((int)data.ItemID);
                string unitCategory = string.Empty;

                if(unitContent != null)
                {
                    unitCategory = UnitInfo.GetUnitType(unitContent.unitTypeID);
                }

                switch(unitCategory)
                {
                    case "Hero / Enemy":
                        {
                            HeroInfo hero = new HeroInfo(data);
                            // Assigns through the indexer, so a record whose GUID is already
                            // present replaces the old entry instead of throwing.
                            m_HeroMap[hero.GUID] = hero;
                        }
                        break;
                    case "Item":
                        {
                            MaterialInfo material = new MaterialInfo(data);
                            m_MaterialMap[material.GUID] = material;
                        }
                        break;
                    case "Equipment":
                        {
                            EquipmentInfo equipment = new EquipmentInfo(data);
                            m_EquipmentMap[equipment.GUID] = equipment;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 自分Bag先頭の英雄を探す
        /// </summary>
        /// <returns></returns>
        public HeroInfo GetFirstHero()
        {
            // Returns whichever non-null hero the dictionary enumerates first, or null when there
            // are no heroes.
            foreach(HeroInfo hero in HeroList)
            {
                if(hero != null)
                {
                    return hero;
                }
            }
            return null;
        }

        /// <summary>
        /// GUIDから弾協情報を取得する
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public UnitInfo GetUnitInfoByGUID(UInt64 GUID)
        {
            // Searches heroes, then materials, then equipment, and returns the match as the base
            // UnitInfo.
            HeroInfo hero;
            if(m_HeroMap.TryGetValue(GUID, out hero))
            {
                return hero;
            }
            MaterialInfo material;
            if(m_MaterialMap.TryGetValue(GUID, out material))
            {
                return material;
            }
            EquipmentInfo equipment;
            if(m_EquipmentMap.TryGetValue(GUID, out equipment))
            {
                return equipment;
            }

            return null;
        }

        public MaterialInfo GetMaterialByGUID(UInt64 GUID)
        {
            MaterialInfo item;
            if(m_MaterialMap.TryGetValue(GUID, out item))
            {
                return item;
            }
            return null;
        }

        public HeroInfo GetHeroByGUID(UInt64 GUID)
        {
            HeroInfo hero;
            if(m_HeroMap.TryGetValue(GUID, out hero))
            {
                return hero;
            }
            return null;
        }

        /// <summary>
        /// Lấy Equipment theo GUID
        /// </summary>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public EquipmentInfo GetEquipmentByGUID(UInt64 GUID)
        {
            EquipmentInfo item;
            if(m_EquipmentMap.TryGetValue(GUID, out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// GUIDから弾協情報を削除する
        /// </summary>
        /// <param name="GUID"></param>
        public bool RemoveItem(UInt64 GUID)
        {
            // Removes the GUID from the first map that holds it, checking materials first; returns
            // false when no map has it.
            if(IsMaterialExisted(GUID))
            {
                m_MaterialMap.Remove(GUID);
                return true;
            }
            if(IsHeroExisted(GUID))
            {
                m_HeroMap.Remove(GUID);
                return true;
            }
            if(IsEquipmentExisted(GUID))
            {
                m_EquipmentMap.Remove(GUID);
                return true;
            }
            return false;
        }

        public void SetupHeroesEquipment()
        {
            foreach(HeroInfo hero in HeroList)
            {
                // Zero means the hero has no equipment.
                if(hero.EquipmentGUID != 0)
                {
                    // The cast gives null when the GUID is missing or belongs to a hero or
                    // material, and such heroes are left unequipped.
                    EquipmentInfo equipment = (GetUnitInfoByGUID(hero.EquipmentGUID) as EquipmentInfo);
                    if(equipment != null)
                    {
                        hero.DoEquip(equipment);
                    }
                }
            }
        }
    }
}
