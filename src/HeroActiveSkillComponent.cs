/*
 * Holds one hero's active skill and spawns a child object for each of its basic skills.
 * HeroComponent.SetupHero passes the skill info to SetupActiveSkill, which stores it and calls
 * AttachSkillObject once per basic skill. Each spawned child gets a generated name that is written
 * back into its BasicSkillInfo, and GetBasicSkillInfoByObjectName later maps that name back to the
 * info. Start preloads the icon and buff icon of every basic skill, and the read-only properties
 * expose the stored info with fallbacks while none is set.
 */
using UnityEngine;
using GalriVo.Inverse;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HeroActiveSkillComponent")]
    public class HeroActiveSkillComponent: MonoBehaviour
    {
        /// <summary>
        /// Stays null until SetupActiveSkill receives a non-null info, and every property below
        /// falls back to a default while it is null.
        /// </summary>
        protected HeroActiveSkillInfo m_HeroActiveSkillInfo = null;
        void Start()
        {
            for (Transform parentTransform = this.gameObject.transform; null != parentTransform; parentTransform = parentTransform.parent)
            {
                HeroSlotComponent heroSlotComponent = parentTransform.GetComponent<HeroSlotComponent>();
                if (null != heroSlotComponent)
                {
                    break;
                }
            }

            // Each icon is loaded with a null target image, so this only asks the loader for the
            // images; nothing on this object is assigned.
            if (null != m_HeroActiveSkillInfo && null != m_HeroActiveSkillInfo.BasicSkillInfoList)
            {
                foreach (BasicSkillInfo basicSkillInfo in m_HeroActiveSkillInfo.BasicSkillInfoList)
                {
                    ContentResLoadManager.Instance.LoadImage(basicSkillInfo.IconName, null);
                    ContentResLoadManager.Instance.LoadImage(basicSkillInfo.BuffIconName, null);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public string SkillName
        {
            // Returns null when no skill is set, while the description and icon name fall back to
            // an empty string.
            get { return (null != m_HeroActiveSkillInfo) ? m_HeroActiveSkillInfo.Name : null; }
        }

        public string SkillDescription
        {
            get { return (null != m_HeroActiveSkillInfo) ? m_HeroActiveSkillInfo.Description : string.Empty; }
        }

        public string SkillIconName
        {
            get { return (null != m_HeroActiveSkillInfo) ? m_HeroActiveSkillInfo.IconName : string.Empty; }
        }

        public int SkillHitCount
        {
            get
            {
                return (null != m_HeroActiveSkillInfo) ? m_HeroActiveSkillInfo.HitCount : 0;
            }
        }

        /// <summary>
        /// A null argument returns false and leaves any earlier skill and its spawned children in
        /// place; a non-null one replaces the stored info and attaches objects for every basic
        /// skill in its list.
        /// </summary>
        public bool SetupActiveSkill(HeroActiveSkillInfo activeSkillInfo)
        {
            if (null != activeSkillInfo)
            {
                m_HeroActiveSkillInfo = activeSkillInfo;
                foreach (var basicSkillInfo in m_HeroActiveSkillInfo.BasicSkillInfoList)
                {
                    AttachSkillObject(basicSkillInfo);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first basic skill whose ObjectName equals the argument; only skills already
        /// given a name by AttachSkillObject can match, and a null or empty name returns null.
        /// </summary>
        public BasicSkillInfo GetBasicSkillInfoByObjectName(string objectName)
        {
            if (!string.IsNullOrEmpty(objectName) && m_HeroActiveSkillInfo != null)
            {
                foreach (var basicSkillInfo in m_HeroActiveSkillInfo.BasicSkillInfoList)
                {
                    if (basicSkillInfo.ObjectName == objectName)
                    {
                        return basicSkillInfo;
                    }
                }
            }

            return null;
        }

        protected bool AttachSkillObject(BasicSkillInfo basicSkillInfo)
        {
            if (null != basicSkillInfo)
            {
                Object prefabInitialize = null;
                // If a type named GalriVo.Inverse.{SkillPrefabName}Component exists, the shared
                // SkillCastFlow prefab is used and that type is added to it; otherwise a prefab of
                // that name is loaded from the hero skills path.
                System.Type t = System.Type.GetType(string.Format("GalriVo.Inverse.{0}Component", basicSkillInfo.SkillPrefabName));
                if (null != t)
                {
                    prefabInitialize = Resources.Load(string.Format("{0}{1}", PathConfig.GAMEPLAY_PREFABS_PATH, "SkillCastFlow"));
                }
                else
                {
                    prefabInitialize = Resources.Load(string.Format("{0}{1}", PathConfig.HERO_SKILLS_PATH, basicSkillInfo.SkillPrefabName));
                }

                if (null != prefabInitialize)
                {
                    GameObject instance = Object.Instantiate(prefabInitialize) as GameObject;
                    if (null != instance)
                    {
                        // The serial number is padded to at least two digits, so a prefab name
                        // "Bolt" with SerialID 3 gives "Bolt_03", and SerialID 123 gives
                        // "Bolt_123".
                        string name = string.Format("{0}_{1:00}", basicSkillInfo.SkillPrefabName, BasicSkillInfo.SerialID);
                        basicSkillInfo.ObjectName = name;
                        if (t != null)
                        {
                            instance.AddComponent(t);
                        }
                        instance.name = name;
                        // The new child keeps its world position, because SetParent is called
                        // without the worldPositionStays argument.
                        instance.transform.SetParent(this.gameObject.transform);
                    }
                }

                // Returns true for any non-null info, even when no prefab loaded or no instance
                // was made, so callers cannot tell whether a child exists.
                return true;
            }

            return false;
        }
    }
}
