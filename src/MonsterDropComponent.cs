/*
 * Shows the loot that one defeated monster leaves: a chest styled after the dropped unit's rank
 * and type, and a gold effect sized by the bonus-adjusted gold amount. Setting DropGold or DropID
 * triggers these visuals, because each setter refreshes them when the new value is positive. The
 * unit's rank, type, class and equipment level are looked up from ContentManager by DropID each
 * time one of these properties is read. OnDestroy reports a chest to the loot UI, and the gold
 * path reports the gold total to the gold UI.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/MonsterDropComponent")]
    public class MonsterDropComponent : MonoBehaviour
    {
        #region constant
        /// <summary>
        /// Format strings that take the chest rank value produced by GetChestSprite.
        /// </summary>
        private const string m_ChestLidPrefix = "UI_chest0{0}up";
        private const string m_ChestBodyPrefix = "UI_chest0{0}down";
        private const string m_ChestEffectPrefix = "ChestEffect_";
        private const string m_GoldEffectPrefix = "GoldDrop_";

        /// <summary>
        /// Upper bounds of the first two gold tiers used by UpdateDropGoldEffect.
        /// </summary>
        private const int GoldRange01 = 50;
        private const int GoldRange02 = 200;
        #endregion constant

        #region internal data
        private int m_DropID;
        private int m_DropLevel;
        private int m_DropGold;
        private int m_BounsDropGold;

        public GameObject           ChestObject;
        public GameObject           ChestEffectObject;
        // Cache the chest's part sprite.
        public UnityEngine.UI.Image ChestLid;
        public UnityEngine.UI.Image ChestBody;

        public GameObject           RankFrame;
        public GameObject           ClassMarkImage;
        #endregion internal data

        #region external interfaces
        public int DropID
        {
            get { return m_DropID; }
            set
            {
                m_DropID = value;
                if (ChestObject != null)
                {
                    // The chest shows only for a positive id. Setting 0 or less hides it and skips
                    // the sprite and effect updates.
                    ChestObject.SetActive(m_DropID > 0);
                }
                
                if (m_DropID > 0)
                {
                    UpdateChestColor();
                    UpdateChestEffect();
                }
                
            }
        }
        public int DropLevel
        {
            get { return m_DropLevel; }
            set { m_DropLevel = value; }
        }
        public int DropGold
        {
            get { return m_DropGold; }
            set 
            { 
                m_DropGold = value;
                // Zero or negative gold produces no effect and no gold UI update.
                if (m_DropGold > 0)
                {
                    UpdateDropGoldEffect();
                }
            }
        }
        public bool ContainsInBagCollection
        {
            get
            {
                // Reading this property has a side effect: an id not yet in the collection is
                // added to the bag collection.
                bool result = BagSystem.Instance.ContainsInCollection(DropID);
                if (!result)
                {
                    BagSystem.Instance.AddIntoCollection(DropID);
                }

                UnitContent unitContent = ContentManager.Instance.GetUnitContent(DropID);
                if (unitContent == null
                    || !UnitInfo.IsHeroEnemy(unitContent))
                {
                    // A drop with no content, or one that is not a hero enemy, counts as already
                    // collected. Only hero enemies report whether they were in the collection
                    // before this read.
                    return true;
                }

                return result;
            }
        }
        #endregion external interfaces

        #region internal functions
        private int RankIndex
        {
            get
            {
                UnitContent content = ContentManager.Instance.GetUnitContent(m_DropID);
                if (content != null)
                {
                    // The rank is clamped to 1–5; 0 means no content was found for the id.
                    return Mathf.Clamp(content.rank, 1, 5);
                }
                
                return 0;
            }
        }
        protected int EquipmentLevel
        {
            get
            {
                UnitContent content = ContentManager.Instance.GetUnitContent(m_DropID);
                if (content != null)
                {
                    return content.equipmentLevel;
                }

                return 0;
            }
        }

        private string DropUnitType
        {
            get
            {
                UnitContent content = ContentManager.Instance.GetUnitContent(m_DropID);
                if (content != null)
                {
                    return UnitInfo.GetUnitType(content.unitTypeID);
                }

                return string.Empty;
            }
        }

        private HeroInfo.ClassType ClassTypeObject
        {
            get
            {
                UnitContent content = ContentManager.Instance.GetUnitContent(m_DropID);
                if (content != null)
                {
                    return (HeroInfo.ClassType)content.unitClassID;
                }

                // Fallback used when no content matches the id.
                return HeroInfo.ClassType.CLASS_TYPE_EQUIPMENT;
            }
        }

        private Sprite GetChestSprite(bool isBody)
        {
            int rankValue = RankIndex;
            if (DropUnitType == "Equipment")
            {
                // Equipment folds five ranks into three chest styles: ranks 1–2 give 1, 3–4 give
                // 2, and 5 gives 3. A rank of 0 stays 0.
                switch (RankIndex)
                {
                    case 1:
                    case 2:
                        rankValue = 1;
                        break;
                    case 3:
                    case 4:
                        rankValue = 2;
                        break;
                    case 5:
                        rankValue = 3;
                        break;
                }
            }

            if (isBody)
            {
                return SpriteManager.Instance.GetSprite(string.Format(m_ChestBodyPrefix, rankValue));
            }
            else
            {
                return SpriteManager.Instance.GetSprite(string.Format(m_ChestLidPrefix, rankValue));
            }
        }

        private void UpdateChestColor()
        {
            ChestLid.sprite = GetChestSprite(false);
            ChestLid.SetNativeSize();
            ChestBody.sprite = GetChestSprite(true);
            ChestBody.SetNativeSize();
            if (null != RankFrame)
            {
                int rankValue = RankIndex;
                if (DropUnitType == "Equipment")
                {
                    // Equipment ranks are shifted by RANK_IMAGE_OFFSET to select a separate set of
                    // rank images. The frame is moved to sibling index 0 so it draws behind its
                    // siblings.
                    rankValue += SpriteManager.Instance.RANK_IMAGE_OFFSET;
                    RankFrame.transform.SetSiblingIndex(0);
                }
                SpriteManager.Instance.SetRankImage(RankFrame.GetComponent<ImageSpriteLoader>(), rankValue);
            }
            if (null != ClassMarkImage)
            {
                // The class mark shows only for drops that are not equipment. This includes ids
                // with no content, because DropUnitType is then empty.
                bool isHero = (DropUnitType != "Equipment");
                ClassMarkImage.SetActive(isHero);
                if (isHero)
                {
                    SpriteManager.Instance.SetClassImage(ClassMarkImage.GetComponent<ImageSpriteLoader>(), ClassTypeObject);
                }
            }
        }

        private void OnDestroy()
        {
            if (DropID > 0)
            {
                // Each chest that is destroyed adds one to the loot UI count.
                RewardsComponent.UpdateLootUI(1);
            }
        }

        protected void UpdateChestEffect()
        {
            // Only equipment above level 13 gets a chest effect, spawned from the effect path, the
            // prefix and the rank index.
            if (ChestEffectObject != null 
                && DropUnitType == "Equipment"
                && EquipmentLevel > 13)
            {
                GameObject effectObj = ObjectSpawnPoolManager.Instance.SpawnObject(string.Format("{0}{1}{2}", PathConfig.EFFECT_PREFABS_PATH, m_ChestEffectPrefix, RankIndex), Vector3.zero, Quaternion.identity, true);
                if (effectObj != null)
                {
                    effectObj.transform.SetParent(ChestEffectObject.transform);
                    effectObj.transform.localScale = Vector3.one;
                }
            }
        }

        protected void UpdateDropGoldEffect()
        {
            int rankValue = 1;
            // The magic value is because the drop rate may have impreciseness for float value.
            m_BounsDropGold = Mathf.RoundToInt(DropGold * LevelSystem.Instance.BonusRate * HeroTeamComponent.Current.CoinDropRate + 0.001f);
            // Tiers: up to 50 gives 1, 51–200 gives 2, and above 200 gives 3.
            if (m_BounsDropGold <= 0)
            {
                return;
            }
            else if (m_BounsDropGold > GoldRange01 && m_BounsDropGold <= GoldRange02)
            {
                rankValue = 2;
            }
            else if (m_BounsDropGold > GoldRange02)
            {
                rankValue = 3;
            }

            GameObject effectObj = ObjectSpawnPoolManager.Instance.SpawnObject(string.Format("{0}{1}{2}", PathConfig.EFFECT_PREFABS_PATH, m_GoldEffectPrefix, rankValue), Vector3.zero, Quaternion.identity, true);
            if (effectObj != null)
            {
                effectObj.transform.SetParent(this.gameObject.transform);
                effectObj.transform.localScale = Vector3.one;
            }
            // The gold UI receives the bonus-adjusted amount, not DropGold.
            RewardsComponent.UpdateGoldUI(m_BounsDropGold);

        }

        #endregion internal functions
    }
}
