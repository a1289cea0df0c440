/*
 * Represents one hero on the team and keeps its power and HP in the two property components it
 * requires. SetupHero copies a team member's HeroInfo into these components, adds an ability
 * component when the member has a selected ability, and hands the active skill to a
 * HeroActiveSkillComponent already on the object. Start then registers the hero with the team,
 * which reads the stored HeroInfo to add this hero's equipment bonus to the team's maximum action
 * points. ResetData clears the ability cooldown and removes buffs and debuffs when the team
 * resets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HeroComponent")]
    [RequireComponent(typeof(PowerPropertyComponent))]
    [RequireComponent(typeof(HpPropertyComponent))]
    public class HeroComponent : TeamComponent
    {
        public static string Prefix = "Slot_";

        [SerializeField]
        protected HeroInfo m_HeroInfo=null;
        public int WeaponType
        {
            get { return (int)(m_HeroInfo.WeaponTypeObject); }
        }
        public int SlotIndex = 0;
        PowerPropertyComponent m_PowerPoint = null;
        HpPropertyComponent m_Hp = null;
        public float AttackEffectTime = 0.1f;
        /// <summary>
        /// The RequireComponent attributes make sure both components are on the object, so these
        /// lookups find them before SetupHero writes to them.
        /// </summary>
        void Awake()
        {     	
            m_PowerPoint = this.gameObject.GetComponent<PowerPropertyComponent>();
            m_Hp = this.gameObject.GetComponent<HpPropertyComponent>();
        
        }

        public HeroInfo GetHeroInfo()
        {
            return m_HeroInfo;
        }

        public float PowerPoint
        {
            get 
            {
                return m_PowerPoint.CurrentValue;
            }
        }

        public int EquipmentPower
        {
            get { return (null != m_HeroInfo) ? m_HeroInfo.EquipmentPower : 0; }
        }

        public float Critical
        {
            get { return (null != m_HeroInfo) ? m_HeroInfo.Critical : 1.0f; }
        }

        /// <summary>
        /// When an AdjacentNormalAttackPowerUpComponent is present, its Times scales the current
        /// power; for example, power 50 with Times 1.5 gives 75.
        /// </summary>
        public float NormalAttackPowerPoint
        {
            get
            {
                float powerPoint = this.PowerPoint;
                AdjacentNormalAttackPowerUpComponent powerUpComponent = this.gameObject.GetComponent<AdjacentNormalAttackPowerUpComponent>();
                if (null != powerUpComponent)
                {
                    powerPoint *= powerUpComponent.Times;
                }

                return powerPoint;
            }
        }

        // Use this for initialization
        void Start()
        {
            // By this point, HeroSlotComponent has normally called SetupHero already, because it
            // does so right after instantiating the hero, so the team sees the HeroInfo when it
            // adds the max AP bonus.
            HeroTeamComponent.Current.AddTeamMember(this.gameObject);
        }

        public bool SetupHero(TeamInfo.MemberInfo memberInfo)
        {
            if (memberInfo != null && memberInfo.Info != null)
            {
                HeroInfo newHeroInfo = memberInfo.Info;
                this.gameObject.name = newHeroInfo.Name;
                var image = this.gameObject.GetComponent<Image>();
                if (null != image)
                {
                    ContentResLoadManager.Instance.LoadImage(newHeroInfo.Image,image);
                }
                m_HeroInfo = newHeroInfo;
                // Power is reset to its base value with a multiplier of 1, and HP is given the
                // hero's HP as both first and last argument, with 0 between, which is the same
                // pattern the team uses for its own HP.
                m_PowerPoint.Value = m_HeroInfo.Power;
                m_PowerPoint.Times = 1.0f;
                m_PowerPoint.Team = HeroTeamComponent.Current.gameObject; //PowerPoint is Belong to the whole Team
                m_Hp.Initialize(m_HeroInfo.HP, 0.0f, m_HeroInfo.HP);

                if (null != memberInfo.SelectAbility)
                {
                    HeroAbilityComponent abilityComponent = this.gameObject.AddComponent<HeroAbilityComponent>();
                    if( abilityComponent!=null)
                        abilityComponent.SetupAbility(memberInfo.SelectAbility);
                }

                if (null != m_HeroInfo.ActiveSkillInfoObject)
                {
                    // The skill component is looked up rather than added, so a hero prefab without
                    // one silently gets no active skill.
                    HeroActiveSkillComponent activeSkillComponent = this.gameObject.GetComponent<HeroActiveSkillComponent>();
                    if (null != activeSkillComponent)
                    {
                        activeSkillComponent.SetupActiveSkill(m_HeroInfo.ActiveSkillInfoObject);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reached from HeroTeamComponent.ResetData through SendMessage. DestroyImmediate removes
        /// the buff components before the call returns, so later code in the same frame no longer
        /// finds them.
        /// </summary>
        public void ResetData()
        {
            HeroAbilityComponent abilityComponent = this.gameObject.GetComponent<HeroAbilityComponent>();
            if (null != abilityComponent)
            {
                abilityComponent.CDTime = 0.0f;
            }

            //Remove BUFF & DEBUFF
            BuffDebuffComponent[] buffDebuffComponents = this.gameObject.GetComponents<BuffDebuffComponent>();
            foreach (var buffDebuffComponent in buffDebuffComponents)
            {
                UnityEngine.Object.DestroyImmediate(buffDebuffComponent);
            }
        }
    }
}
