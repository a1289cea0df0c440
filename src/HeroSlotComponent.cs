/*
 * Manages one slot on the wheel: the hero in it and that hero's ability gems. Start scales the
 * slot, finds its "RotationGroup" child and builds the hero from the team's member info for
 * SlotIndex. SetupHeroInfo places a hero instance under the rotation group, configures it through
 * HeroComponent.SetupHero, and then rebuilds the ability layout. The layout is a separate object
 * under HeroAbilityListObject that holds the gems in an arc, plus the ability icon. OnRotate turns
 * the rotation group and moves the layout to the group's position without rotating it, so the gem
 * arc keeps its orientation.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;


namespace GalriVo.Inverse
{
    public class HeroSlotComponent : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_HeroPrefab = null;

        [SerializeField]
        protected float m_SlotScale = 1f;

        [SerializeField]
        protected float m_GemScale = 0.65f;

        [SerializeField]
        protected float m_GemDistanceFromCenter = 0.5f;

        // 旋转组元件，用于撤销旋转金属环使本身造成的影响
        private GameObject m_RotationGroup = null;

        public int SlotIndex = 0;

        [SerializeField]
        protected float m_RingOffsetRadis = 45.0f;

        [SerializeField]
        protected float m_AdjacentGemDegree = 20.0f;

        public GameObject HeroAbilityListObject = null;

        [SerializeField]
        protected GameObject m_RingObject=null;

        protected GameObject m_AbilityLayoutObject=null;

        [SerializeField]
        protected GameObject m_AbilityImageObject=null;

        [SerializeField]
        protected Text m_CDText=null;

        [SerializeField]
        protected Image m_CDMask=null;

        protected List<GemComponent> m_AbilityGemList = new List<GemComponent>();
        private GameObject m_HeroInstance = null;

        protected static GameObject m_ActiveSkillShownHintObjet = null;

        [SerializeField]
        protected Vector2 m_AbilitImageOffset = new Vector2(0, 0);

        public GameObject AbilityLayoutObject
        {
            get { return m_AbilityLayoutObject; }
        }

        // Use this for initialization
        void Start()
        {
            // scale it as sub GameObject.
            this.gameObject.transform.localScale = new Vector3(m_SlotScale, m_SlotScale, 1);
            var transform = this.gameObject.transform.Find("RotationGroup");
            if (null != transform)
            {
                m_RotationGroup = transform.gameObject;
            }
            else
            {
                // A missing RotationGroup child ends Start with an exception before SetupHero
                // runs, so the slot stays empty.
                throw new System.Exception();
            }

            this.SetupHero();
        }

        public void SetupHero()
        {
            // Slots with no member info at their index are left without a hero.
            TeamInfo.MemberInfo memberInfo = HeroTeamComponent.Current.GetMemberInfo(SlotIndex);
            if (memberInfo != null)
            {
                this.SetupHeroInfo(memberInfo);
            }
        }

        public void SetupHeroInfo(TeamInfo.MemberInfo memberInfo)
        {
            if (memberInfo != null && null != m_HeroPrefab)
            {
                HeroInfo heroInfo = memberInfo.Info;
                if (heroInfo != null)
                {
                    {
                        // The hero instance is created only once and reused, so assigning another
                        // member to the slot keeps the same GameObject, which stays in the team's
                        // HeroList, and only reconfigures it.
                        if (m_HeroInstance == null)
                        {
                            m_HeroInstance = Object.Instantiate(m_HeroPrefab);
                        }

                        if (null != m_HeroInstance)
                        {
                            m_HeroInstance.transform.SetParent(m_RotationGroup.transform);
                            m_HeroInstance.transform.localScale = Vector3.one;
                            m_HeroInstance.transform.localPosition = Vector3.zero;
                            // Making the hero the first child draws it behind the other children
                            // of the rotation group in UI order.
                            m_HeroInstance.transform.SetAsFirstSibling();
                            HeroComponent hero = m_HeroInstance.GetComponent<HeroComponent>();
                            if (null != hero)
                            {
                                hero.SetupHero(memberInfo);
                                // SlotIndex is set after SetupHero, so code that runs inside
                                // SetupHero still sees the hero's previous or default index.
                                hero.SlotIndex = SlotIndex;
                            }
                            else
                            {
                                throw new MissingComponentException();
                            }

                            float iconRadius = 0;
                            Image img = m_HeroInstance.GetComponent<Image>();
                            if (null != img && img.sprite != null)
                            {
                                // Half the sprite's pixel width; for example, a 128-pixel-wide
                                // sprite gives 64. It stays 0 without an image or sprite.
                                iconRadius = img.sprite.rect.width * 0.5f;
                            }

                            SetupAbilityLayout(memberInfo, iconRadius);
                        }
                    }
                }
            }
        }

        public void SetupRingLayout(float angle)
        {
            if (m_RingObject != null)
            {
                // Rotate is relative, so each call turns the ring by a further -60 degrees times
                // SlotIndex, while the position set below is absolute.
                m_RingObject.transform.Rotate(0, 0, -SlotIndex * 60);
                // Converts the slot's angle to radians. For example, SlotIndex 2 with angle 60
                // gives 2π/3, so with radius 45 the ring sits at x = -45·cos = 22.5 and y = 45·sin
                // ≈ 38.97.
                float delta = (SlotIndex * angle / 180.0f) * Mathf.PI;
                m_RingObject.transform.localPosition = new Vector3(-(m_RingOffsetRadis * Mathf.Cos(delta)), m_RingOffsetRadis * Mathf.Sin(delta), 0);
            }
        }

        public void PlayAbilityGemEffect()
        {
            if (m_AbilityGemList != null)
            {
                for (int i = 0; i < m_AbilityGemList.Count; i++)
                {
                    // Only gems in the current layout are affected, because the list is cleared
                    // whenever the layout is rebuilt.
                    m_AbilityGemList[i].ApplyGemEffectByName("GemUsedSmall");
                }
            }
        }

        /// <summary>
        /// A new layout object is made on every call; the earlier one and its gems are destroyed
        /// and the gem list is cleared first.
        /// </summary>
        private void SetupAbilityLayout(TeamInfo.MemberInfo memberInfo, float iconRadius)
        {
            if (m_AbilityLayoutObject != null)
            {
                // The ability image is moved out first because destroying the layout would also
                // destroy its children, and the same image object is reused in the new layout.
                if (null != m_AbilityImageObject && m_AbilityImageObject.transform.parent == m_AbilityLayoutObject.transform)
                {
                    m_AbilityImageObject.transform.SetParent(this.transform, false);
                }
                // Destroy takes effect at the end of the frame, so the old layout still exists
                // briefly next to the new one.
                Object.Destroy(m_AbilityLayoutObject);
            }
            m_AbilityGemList.Clear();
            //Create Sub-gameObject for move and clear.
            m_AbilityLayoutObject = new GameObject();
            if (m_AbilityLayoutObject != null && HeroAbilityListObject != null && memberInfo.SelectAbility != null)
            {
                HeroAbilityInfo heroAbilityInfo = memberInfo.SelectAbility;
                if (heroAbilityInfo != null && heroAbilityInfo.ConsumedGemList != null && null != m_RotationGroup)
                {
                    // Starts the arc so it is centred on 270 degrees, directly below the centre.
                    // For example, 3 gems with 20 degrees between them start at 250 and sit at
                    // 250, 270 and 290; the middle one lands at (0, -0.5) with distance 0.5.
                    float pos = ((270ul - (float)(heroAbilityInfo.ConsumedGemList.Count - 1) * m_AdjacentGemDegree / 2));

                    for (int i = 0; i < heroAbilityInfo.ConsumedGemList.Count; i++)
                    {
                        // The Gem prefab is loaded and instantiated once per consumed gem, in the
                        // list's order.
                        object obj = Object.Instantiate(Resources.Load(string.Format("{0}{1}", PathConfig.GAMEPLAY_PREFABS_PATH, "Gem")), new Vector3(0, 0, 0), Quaternion.identity);
                        GameObject gemInstance = obj as GameObject;
                        if (null != gemInstance)
                        {
                            gemInstance.transform.SetParent(m_AbilityLayoutObject.transform);
                            GemComponent gemComponent = gemInstance.GetComponent<GemComponent>();
                            // A gem without a GemComponent stays under the layout at the origin
                            // with default scale and is not added to the list.
                            if (gemComponent != null)
                            {
                                gemComponent.OriginalGemType = heroAbilityInfo.ConsumedGemList[i];
                                gemInstance.transform.localScale = new Vector3(m_GemScale, m_GemScale, 1);
                                float delta = ((i * m_AdjacentGemDegree) + pos) / 180;
                                gemInstance.transform.localPosition = new Vector3(m_GemDistanceFromCenter * Mathf.Cos(delta * Mathf.PI), m_GemDistanceFromCenter * Mathf.Sin(delta * Mathf.PI), 0);

                                m_AbilityGemList.Add(gemComponent);
                            }
                        }
                    }

                    if (null != m_AbilityImageObject && heroAbilityInfo != null)
                    {
                        m_AbilityImageObject.SetActive(true);
                        Image abilityImage = m_AbilityImageObject.GetComponent<Image>();
                        if (null != abilityImage && !string.IsNullOrEmpty(heroAbilityInfo.IconName))
                        {
                            ContentResLoadManager.Instance.LoadImage(heroAbilityInfo.IconName, abilityImage, (Image image) =>
                            {
                                image.color = Color.white; //Shown at once.
                            });
                        }

                        m_AbilityImageObject.transform.localScale = Vector3.one;
                        m_AbilityImageObject.transform.localPosition = new Vector3(m_AbilitImageOffset.x, m_AbilitImageOffset.y, 0);
                        m_AbilityImageObject.transform.rotation = Quaternion.identity;
                        // worldPositionStays is false, so the local scale, position and rotation
                        // set just above are kept relative to the layout object.
                        m_AbilityImageObject.transform.SetParent(m_AbilityLayoutObject.transform, false);
                    }

                    // HeroComponent.SetupHero adds the HeroAbilityComponent under the same
                    // non-null SelectAbility condition, so that component receives the slot's
                    // cooldown text and mask here.
                    if (null != m_CDText && null != m_CDMask && null != m_HeroInstance && heroAbilityInfo != null)
                    {
                        m_CDText.text = heroAbilityInfo.CDTime.ToString();
                        HeroAbilityComponent heroAbilityComponent = m_HeroInstance.GetComponent<HeroAbilityComponent>();
                        if (null != heroAbilityComponent)
                        {
                            heroAbilityComponent.CDText = m_CDText;
                            heroAbilityComponent.MaskImage = m_CDMask;
                        }
                    }
                }
                m_AbilityLayoutObject.name = string.Format("AbilityGems_{0}",SlotIndex);
                // The layout is parented to the shared ability list rather than to the rotation
                // group, so rotating the group does not rotate the gems; only the position is
                // copied from the group, here and in OnRotate.
                m_AbilityLayoutObject.transform.SetParent(HeroAbilityListObject.transform, false);
                if (m_RotationGroup != null)
                {
                    m_AbilityLayoutObject.transform.position = m_RotationGroup.transform.position;
                }
            }
        }


        private void OnRotate(float degree)
        {
            if (null != m_RotationGroup)
            {
                // The angle is negated about z, and the layout follows only the group's new
                // position, so the gems keep their own orientation.
                m_RotationGroup.transform.Rotate(new Vector3(0, 0, -degree));

                if (null != m_AbilityLayoutObject)
                {
                    m_AbilityLayoutObject.transform.position = m_RotationGroup.transform.position;
                }
            }
        }

        private void SpawnTriggeredObject(GameObject obj, HeroInfo heroInfo)
        {
            if (null != obj && heroInfo!=null)
            {
                GameObject instance = GameObject.Instantiate(obj);
                var animationComponent = instance.GetComponent<SkeletonRenderer>();
                if (null != animationComponent)
                {
                    var assetName = heroInfo.SkeletonData;
                    try
                    {
                        // If loading or resetting throws a UnityException, the exception is
                        // swallowed and the spawned instance keeps whatever skeleton asset its
                        // prefab had.
                        animationComponent.skeletonDataAsset = (SkeletonDataAsset)Resources.Load<SkeletonDataAsset>(assetName);
                        animationComponent.Reset();
                    }
                    catch (UnityEngine.UnityException)
                    {
                    }
                }
            }
        }
    }
}
