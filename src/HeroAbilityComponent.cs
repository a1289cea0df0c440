/*
 * Drives one hero's ability: SetupAbility stores the ability data and creates one child object per
 * basic skill, and Cast passes the cast on and starts the cooldown. Update counts the cooldown
 * down at the gem recharge rate and shows the remaining seconds and a mask while it runs.
 * UpdateHeroMaskImage also sets the mask bar, asking the gem pool whether the ability's gem cost
 * can be paid. Skill lookups by object name rely on the names AttachSkillObject assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/GamePlay/HeroAbilityComponent")]
    public class HeroAbilityComponent : MonoBehaviour
    {
        protected HeroAbilityInfo m_HeroAbilityInfo = null;
        
        /// <summary>
        /// Found in Start on a child named Mask; stays null if there is none, and then mask updates
        /// do nothing.
        /// </summary>
        protected IndicatorBarComponent m_HeroMaskComponent = null;

		public Text CDText;

		public Image MaskImage;

		/// <summary>
		/// Set from the ability data by Cast and counted down by Update, which does so only when
		/// both CDText and MaskImage are assigned.
		/// </summary>
		public float CDTime = 0.0f;

		private BasicSkillInfo m_NormalAttack = null;
		
		
        public HeroAbilityInfo HeroAbilityInfo
        {
            get
            {
                return m_HeroAbilityInfo;
            }
        }

        public string SkillName
        {
            get
            {
                if (m_HeroAbilityInfo != null)
                {
                    return m_HeroAbilityInfo.Name;
                }
                return string.Empty;
            }
        }

        public string SkillIconName
        {
            get
            {
                if (m_HeroAbilityInfo != null)
                {
                    return m_HeroAbilityInfo.IconName;
                }
                return string.Empty;
            }
        }
		
		public int SkillHitCount
		{
			get
			{
				if (m_HeroAbilityInfo != null)
				{
					return m_HeroAbilityInfo.HitCount;
				}
				return 0;
			}
		}

		public bool IsTriggerable
		{
			get
			{
				return (CDTime <= 0.0f);
			}
		}

        void Start()
        {
            Transform maskTransform = gameObject.transform.FindChild("Mask");
            if (maskTransform != null)
            {
                m_HeroMaskComponent = maskTransform.gameObject.GetComponent<IndicatorBarComponent>();
			}

			if (CDText != null)
			{
				CDText.enabled = false;
			}

			if (MaskImage != null)
			{
				MaskImage.enabled = false;
			}

			// Preloading happens only if SetupAbility was called before Start ran.
			if (m_HeroAbilityInfo != null && m_HeroAbilityInfo.BasicSkillInfoList != null)
			{
				foreach (var info in m_HeroAbilityInfo.BasicSkillInfoList)
				{
					ContentResLoadManager.Instance.LoadImage(info.IconName, null, null);
					ContentResLoadManager.Instance.LoadImage(info.BuffIconName, null, null);
				}
			}
        }

		void Update()
		{
			if (CDText != null && MaskImage != null)
			{
				CDTime -= GamePlaySettings.Instance.GetGemCDDeltaTime();
				CDTime = Mathf.Max(0.0f, CDTime);

				// Runs once, on the frame the cooldown ends while the text is still shown, and
				// then recomputes the mask from the gem pool.
				if (CDTime <= 0.0f && CDText.enabled == true)
				{
					CDText.enabled = false;
					MaskImage.enabled = false;
					UpdateHeroMaskImage();
				}
				else if (CDTime > 0.0f)
				{
					CDText.enabled = true;
					// The ## format rounds to whole seconds: 3.6 shows 4, and 0.4 rounds to 0,
					// which ## shows as an empty string.
					CDText.text = string.Format("{0:##}", CDTime);
					MaskImage.enabled = true;
					UpdateHeroMaskImage(true);
				}
			}
		}

        public bool SetupAbility(HeroAbilityInfo abilityInfo)
        {
            if (abilityInfo != null && abilityInfo.BasicSkillInfoList != null)
            {
                m_HeroAbilityInfo = abilityInfo;
				// BasicSkillInfoList is known to be non-null here, because SetupAbility checks
				// it along with abilityInfo itself.
				foreach (BasicSkillInfo bsInfo in m_HeroAbilityInfo.BasicSkillInfoList)
				{
					AttachSkillObject(bsInfo);
				}
                return true;
            }
            // A null info or skill list leaves the current ability unchanged.
            return false;
        }
        
        public void UpdateHeroMaskImage(bool showMask)
		{
            if (m_HeroMaskComponent != null)
            {
                // A true flag fills the mask fully and a false flag empties it.
                m_HeroMaskComponent.SetValue(showMask ? 1.0f : 0.0f);
            }
		}

		public void UpdateHeroMaskImage()
		{
			if (m_HeroAbilityInfo != null && m_HeroMaskComponent != null 
			    && m_HeroAbilityInfo.ConsumedGemList != null)
			{
				// Requires GemPoolComponent.Current to be set; the mask is cleared only when the
				// gems can be paid and the cooldown is over.
				bool isGemMatch = GemPoolComponent.Current.CheckMatch(m_HeroAbilityInfo.ConsumedGemList);
				bool isSkillReady = (CDTime <= 0.0f);
				UpdateHeroMaskImage(!(isGemMatch && isSkillReady));
			}
		}

		public void Cast(int heroIndex)
		{
            if (m_HeroAbilityInfo != null)
            {
                m_HeroAbilityInfo.Cast(heroIndex);

				// The cooldown starts after the cast call returns.
				CDTime = m_HeroAbilityInfo.CDTime;
            }
		}

		private BasicSkillInfo GetNormalAttack()
		{
			// Built on first request and cached, so the weapon effect and sound are read from
			// HeroComponent only once.
			if (m_NormalAttack == null)
			{
				m_NormalAttack = new BasicSkillInfo();

				if (m_NormalAttack != null)
				{
					m_NormalAttack.SkillPrefabName = "HSNormalAttack";
					m_NormalAttack.IconName = string.Empty;
					HeroComponent heroComponent = gameObject.GetComponent<HeroComponent>();
					if (heroComponent != null)
					{
						m_NormalAttack.EffectName = ContentManager.Instance.GetUnitWeaponEffectName(heroComponent.WeaponType);
						m_NormalAttack.SoundID = ContentManager.Instance.GetUnitWeaponSoundID(heroComponent.WeaponType);
					}
					m_NormalAttack.Parameters = new List<string>();
				}
			}
			return m_NormalAttack;
		}

		public BasicSkillInfo GetBasicSkillInfoByObjectName(string objectName)
		{
			// The normal attack is not in the skill list and is matched by this fixed name
			// instead.
			if (!string.IsNullOrEmpty(objectName) && objectName.Equals("HSNormalAttack"))
			{
				return GetNormalAttack();
			}

			if (!string.IsNullOrEmpty(objectName) && m_HeroAbilityInfo != null)
			{
				foreach (BasicSkillInfo bsInfo in m_HeroAbilityInfo.BasicSkillInfoList)
				{
					// ObjectName is set by AttachSkillObject, so only skills attached through
					// SetupAbility can be found.
					if (bsInfo.ObjectName == objectName)
					{
						return bsInfo;
					}
				}
			}
			return null;
		}

        protected bool AttachSkillObject(BasicSkillInfo basicSkillInfo)
        {
            if (basicSkillInfo != null)
            {
                Object skillObjectPrefab = null;
                // If a component type named after the skill prefab exists in this assembly, the
                // generic SkillCastFlow prefab is used and that component is added to it;
                // otherwise a skill-specific prefab is loaded by name.
                System.Type skillClass = System.Type.GetType(string.Format("GalriVo.Inverse.{0}Component", basicSkillInfo.SkillPrefabName));
                if (skillClass != null)
                {
                    skillObjectPrefab = Resources.Load(string.Format("{0}{1}", PathConfig.GAMEPLAY_PREFABS_PATH, "SkillCastFlow"));
                }
                else
                {
                    skillObjectPrefab = Resources.Load(string.Format("{0}{1}", PathConfig.HERO_SKILLS_PATH, basicSkillInfo.SkillPrefabName));
				}

                if (null != skillObjectPrefab)
                {
					GameObject goSkillObject = (GameObject)Instantiate(skillObjectPrefab);
					if (null != goSkillObject)
					{
                        // Example: a prefab name Slash with SerialID 7 gives Slash_07; the name is
                        // stored on the info so GetBasicSkillInfoByObjectName can find it.
                        string objectName = string.Format("{0}_{1:00}", basicSkillInfo.SkillPrefabName, BasicSkillInfo.SerialID);
                        basicSkillInfo.ObjectName = objectName;

                        if (skillClass != null)
                        {
                            goSkillObject.AddComponent(skillClass);
                        }

                        goSkillObject.name = objectName;
                        goSkillObject.transform.SetParent(gameObject.transform);
                    }
                }
               
                // Returns true for any non-null info, even when no prefab was found.
                return true;
            }
            return false;
        }
    }
}
