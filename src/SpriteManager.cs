/*
 * Acts as a scene-wide singleton that holds sprite names and text colours, plus a name-to-Sprite
 * cache. LoadTextures copies a list of resource names, and Initialize then fills the cache from
 * Resources, so GetSprite returns null until both have run. The Set* helpers do not use the cache:
 * they write a sprite name into an ImageSpriteLoader and call its LoadImage. Rank and class
 * helpers also show or hide the loader's GameObject based on the value passed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{

    public class SpriteManager : MonoBehaviour
    {
        private static SpriteManager m_Instance = null;
        /// <summary>
        /// On first access, returns an existing SpriteManager from the scene if there is one,
        /// otherwise creates a GameObject named "SpriteManager" with one attached. Unity's
        /// overloaded null check treats a destroyed instance as null, so a later access finds or
        /// creates another.
        /// </summary>
        public static SpriteManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameObject.FindObjectOfType<SpriteManager>();
						
                    if (m_Instance == null)
                    {
                        GameObject spriteObject = new GameObject("SpriteManager");
                        m_Instance = spriteObject.AddComponent<SpriteManager>();
                    }
                }

                return m_Instance;
            }
        }

        public readonly string GEM_RED = "UI_Gem_01_Temp";
        public readonly string GEM_YELLOW = "UI_Gem_02_Temp";
        public readonly string GEM_BLUE = "UI_Gem_03_Temp";

        public readonly string RANK_ONE = "UI_Frame12_Rank01";
        public readonly string RANK_TWO = "UI_Frame12_Rank02";
        public readonly string RANK_THREE = "UI_Frame12_Rank03";

        public readonly string RANK_EQUIPMENT_B = "UI_Frame12_Rank04";
        public readonly string RANK_EQUIPMENT_S = "UI_Frame12_Rank05";
        public readonly string RANK_EQUIPMENT_G = "UI_Frame12_Rank06";

        public readonly int RANK_IMAGE_OFFSET = 3;

        /// <summary>
        /// Rank frame indexes for SetRankImage: an equipment's rarity plus E_C gives its grade frame,
        /// the same shift as RANK_IMAGE_OFFSET.
        /// </summary>
        public enum RankIndex
        {
            E_C = 3,
        }

        public readonly string CLASS_SWORD = "UI_Icon_Class01";
        public readonly string CLASS_STAFF = "UI_Icon_Class02";
        public readonly string CLASS_BOW = "UI_Icon_Class03";
        public readonly string CLASS_TWINSWORD = "UI_Icon_Class04";
        public readonly string CLASS_CROSS = "UI_Icon_Class05";

        public readonly string REMOVE_ON = "UI_Icon_Remove_On";
        public readonly string REMOVE_OFF = "UI_Icon_Remove_Off";

        public readonly string BAG_BG_NORMAL = "UI_Icon_Bg";
        public readonly string BAG_BG_SELECT = "UI_Icon_Bg_Pick";
        public readonly string ITEM_LOCK = "UI_Button_Lock";
        public readonly string ITEM_UNLOCK = "UI_Button_Unlock";

        public readonly string BUTTON_ON_GREEN = "UI_Button02_On";
        public readonly string BUTTON_OFF = "UI_Button02_Off";

        public readonly string STORE_GACHA_HERO_SOUL = "UI_Frame10_Store_Hero_Soul";
        public readonly string STORE_GACHA_HERO_CRYSTAL = "UI_Frame10_Store_Hero_Crystal";
        public readonly string STORE_GACHA_HERO_GOLD = "UI_Frame10_Store_Hero_Gold";

        public readonly string STORE_CRYSTAL_PURCHASE_01 = "UI_Frame10_Store_Purchase_01";
        public readonly string STORE_CRYSTAL_PURCHASE_02 = "UI_Frame10_Store_Purchase_02";
        public readonly string STORE_CRYSTAL_PURCHASE_03 = "UI_Frame10_Store_Purchase_03";
        public readonly string STORE_CRYSTAL_PURCHASE_04 = "UI_Frame10_Store_Purchase_04";
        public readonly string STORE_CRYSTAL_PURCHASE_05 = "UI_Frame10_Store_Purchase_05";

        public readonly string BAG_ITEM_ICON_GOLD = "UI_Icon_GoldA";
        public readonly string BAG_ITEM_ICON_CRYSTAL = "UI_Icon_Crystal01A";
        public readonly string BAG_ITEM_ICON_SOUL = "UI_Icon_Crystal02A";
        /// <summary>
        /// Channels are bytes divided by 255, so 130 becomes about 0.51 and 255 becomes 1.
        /// </summary>
        public readonly UnityEngine.Color BAG_ITEM_TEXT_COLOR_SOUL = new UnityEngine.Color(130.0f / 255.0f, 246.0f / 255.0f, 255.0f / 255.0f, 1);
        public readonly UnityEngine.Color BAG_ITEM_TEXT_COLOR_GOLD = new UnityEngine.Color(1, 205.0f / 255.0f, 0, 1);
        public readonly UnityEngine.Color BAG_ITEM_TEXT_COLOR_CRYSTAL = new UnityEngine.Color(1, 175.0f / 255.0f, 0, 1);
        public readonly UnityEngine.Color BAG_ITEM_TEXT_COLOR_USED = new UnityEngine.Color(210.0f / 255.0f, 210.0f / 255.0f, 150.0f / 255.0f, 1);

        public readonly UnityEngine.Color COLOR_BUTTON_ON_GREEN = new UnityEngine.Color(210.0f/255.0f, 1.0f, 180.0f/255.0f, 1);
        public readonly UnityEngine.Color COLOR_BUTTON_OFF = new UnityEngine.Color(40.0f/255.0f, 100.0f/255.0f, 40.0f/255.0f, 1);

        public readonly UnityEngine.Color BAG_ITEM_SORT_TEXT_COLOR_BLUE = new UnityEngine.Color(57.0f/255.0f, 1, 156.0f/255.0f, 1);	// #39FF9C
        public readonly UnityEngine.Color BAG_ITEM_SORT_TEXT_COLOR_GREEN = new UnityEngine.Color(120.0f/255.0f, 1, 0, 1);	// #78FF00
        public readonly UnityEngine.Color BAG_ITEM_SORT_TEXT_COLOR_RED = new UnityEngine.Color(1, 50.0f/255.0f, 108.0f/255.0f, 1);	// #FF326C
        /// <summary>
        /// Same channel values as BAG_ITEM_TEXT_COLOR_USED.
        /// </summary>
        public readonly UnityEngine.Color BAG_ITEM_SORT_TEXT_COLOR_YELLOW = new UnityEngine.Color(210.0f/255.0f, 210.0f/255.0f, 150.0f/255.0f, 1);	// #d2d296
        
        public readonly string SHOP_BANNER_DOT_ON = "UI_Icon_Dot1";
        public readonly string SHOP_BANNER_DOT_OFF = "UI_Icon_Dot0";

        public readonly string RANK_MARK_1 = "UI_Frame08_Rank1";
        public readonly string RANK_MARK_2 = "UI_Frame08_Rank2";
        public readonly string RANK_MARK_3 = "UI_Frame08_Rank3";
        public readonly string RANK_MARK_4 = "UI_Frame08_Rank";

        public readonly string REWARD_LEVEL_1 = "UI_Icon_1A";
        public readonly string REWARD_LEVEL_2 = "UI_Icon_1S";
        public readonly string REWARD_LEVEL_3 = "UI_Icon_1SS";
        public readonly string REWARD_LEVEL_4 = "UI_Icon_2A";
        public readonly string REWARD_LEVEL_5 = "UI_Icon_2S";
        public readonly string REWARD_LEVEL_6 = "UI_Icon_2SS";
        public readonly string REWARD_LEVEL_7 = "UI_Icon_3A";
        public readonly string REWARD_LEVEL_8 = "UI_Icon_3S";
        public readonly string REWARD_LEVEL_9 = "UI_Icon_3SS";

        public readonly string UP_ARROW_IMAGE = "UI_Icon_Arrow1";
        public readonly string DOWN_ARROW_IMAGE = "UI_Icon_Arrow2";

        /// <summary>
        /// Keyed by the Sprite asset's name; when names repeat across lists, the first one loaded
        /// wins.
        /// </summary>
        private Dictionary<string, Sprite> m_SpritesMap = new Dictionary<string, Sprite>();

        /// <summary>
        /// Empty until LoadTextures runs; Initialize with an empty list leaves the cache empty.
        /// </summary>
        protected List<string> m_TextureNameList = new List<string>();

        /// <summary>
        /// Clears the cache first, so calling it again rebuilds from the current list. Each entry
        /// is appended straight to PathConfig.SPRITES_PATH with nothing in between, so any
        /// separator has to be part of that path. If two lists both hold "UI_Icon_Bg", the copy
        /// from the earlier entry is kept.
        /// </summary>
        public void Initialize()
        {
            m_SpritesMap.Clear();

            for (int i = 0; i < m_TextureNameList.Count; i++)
            {
                Object[] spriteObjs = Resources.LoadAll<Sprite>(string.Format("{0}{1}", PathConfig.SPRITES_PATH, m_TextureNameList[i]));
                for (int j = 0; j < spriteObjs.Length; j++)
                {
                    if (!m_SpritesMap.ContainsKey(spriteObjs[j].name))
                        m_SpritesMap.Add(spriteObjs[j].name, (Sprite)spriteObjs[j]);
                }
            }
        }

        /// <summary>
        /// Copies the list, so later changes by the caller have no effect, and a null argument
        /// keeps the previous list. Nothing is loaded here; Initialize must run afterwards.
        /// </summary>
        public void LoadTextures(List<string> textureNameList)
        {
            if (textureNameList != null)
            {
                m_TextureNameList = new List<string>(textureNameList);
            }
        }

        /// <summary>
        /// Returns null for names not in the cache, including every name before Initialize; a null
        /// name makes the Dictionary lookup throw ArgumentNullException.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            Sprite sprite = null;

            if (m_SpritesMap.ContainsKey(name))
            {
                sprite = m_SpritesMap[name];

            }

            return sprite;
        }
        public void SetCleanButtonImage(ImageSpriteLoader loader, bool on)
        {
            if (loader != null)
            {
                if (on == true)
                {
                    loader.SpriteName = Instance.REMOVE_ON;

                }
                else
                {
                    loader.SpriteName = Instance.REMOVE_OFF;
                }
                loader.LoadImage();
            }
        }

        /// <summary>
        /// Clamps rank to 0 through 8 before anything else: -5 becomes 0 and hides the loader, 12
        /// becomes 8. The switch mixes equipment grade and hero rarity values, and C# rejects
        /// duplicate case labels, so the two families map to distinct integers. Any clamped value
        /// matching no case gets RANK_ONE.
        /// </summary>
        public void SetRankImage(ImageSpriteLoader loader, int rank)
        {
            rank = Mathf.Clamp(rank, 0, 8);
            if (loader != null)
            {
                if (rank == 0)
                {
                    loader.gameObject.SetActive(false);
                }
                else
                {
                    loader.gameObject.SetActive(true);
                    switch (rank)
                    {
                        case (int)Item.EQUIPMENT_GRADE_SLOT.EQUIPMENT_GRADE_SLOT_BRONZE :
                        case (int)Item.EQUIPMENT_GRADE_SLOT.EQUIPMENT_GRADE_SLOT_BRONZE_PLUS:
                            loader.SpriteName = RANK_EQUIPMENT_B;
                            break;
                        case (int)Item.EQUIPMENT_GRADE_SLOT.EQUIPMENT_GRADE_SLOT_SILVER:
                        case (int)Item.EQUIPMENT_GRADE_SLOT.EQUIPMENT_GRADE_SLOT_SILVER_PLUS:
                            loader.SpriteName = RANK_EQUIPMENT_S;
                            break;
                        case (int)Item.EQUIPMENT_GRADE_SLOT.EQUIPMENT_GRADE_SLOT_GOLD:
                            loader.SpriteName = RANK_EQUIPMENT_G;
                            break;                        
                        case (int)HeroInfo.RarityType.RARITY_TYPE_TWO:
                            loader.SpriteName = RANK_TWO;
                            break;
                        case (int)HeroInfo.RarityType.RARITY_TYPE_THREE:
                            loader.SpriteName = RANK_THREE;
                            break;
                        case (int)HeroInfo.RarityType.RARITY_TYPE_ONE:
                        default:
                            loader.SpriteName = RANK_ONE;
                            
                            break;

                    }
                    loader.LoadImage();
                }

            }
        }

        /// <summary>
        /// Always activates the loader first. For the item class or any unlisted value it hides the
        /// loader again but still assigns CLASS_SWORD and calls LoadImage.
        /// </summary>
        public void SetClassImage(ImageSpriteLoader loader, HeroInfo.ClassType classType)
        {
            if (loader != null)
            {
                loader.gameObject.SetActive(true);
                switch (classType)
                {
                    case HeroInfo.ClassType.CLASS_TYPE_ASSASSIN:
                        loader.SpriteName = Instance.CLASS_TWINSWORD;
                        break;

                    case HeroInfo.ClassType.CLASS_TYPE_SUPPORT:
                        loader.SpriteName = Instance.CLASS_CROSS;
                        break;

                    case HeroInfo.ClassType.CLASS_TYPE_RANGER:
                        loader.SpriteName = Instance.CLASS_BOW;
                        break;

                    case HeroInfo.ClassType.CLASS_TYPE_WIZARD:
                        loader.SpriteName = Instance.CLASS_STAFF;
                        break;

                    case HeroInfo.ClassType.CLASS_TYPE_FIGHTER:
                        loader.SpriteName = Instance.CLASS_SWORD;
                        break;
                    case HeroInfo.ClassType.CLASS_TYPE_ITEM:
                    default:
                        loader.gameObject.SetActive(false);
                        loader.SpriteName = Instance.CLASS_SWORD;
                        break;
                }
                loader.LoadImage();
            }
        }
        /// <summary>
        /// Like the soul and crystal setters below, does nothing for a null loader and otherwise
        /// loads one fixed icon name.
        /// </summary>
        public void SetGoldIcon(ImageSpriteLoader loader)
        {
            if (loader != null)
            {
                loader.SpriteName = BAG_ITEM_ICON_GOLD;
                loader.LoadImage();
            }
        }
        public void SetSoulIcon(ImageSpriteLoader loader)
        {
            if (loader != null)
            {
                loader.SpriteName = BAG_ITEM_ICON_SOUL;
                loader.LoadImage();

            }
        }
        public void SetCrystalIcon(ImageSpriteLoader loader)
        {
            if (loader != null)
            {
                loader.SpriteName = BAG_ITEM_ICON_CRYSTAL;
                loader.LoadImage();
            }
        }
    }
}
