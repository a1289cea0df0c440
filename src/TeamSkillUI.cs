/*
 * Shows one active skill in a UI entry. Assigning SkillInfo stores it and immediately refills the
 * icon, name, MP cost and description, and UpdateUI repeats that fill for the current value.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class TeamSkillUI : MonoBehaviour
    {
        public Image Icon;
        public Text MPCost;
        public Text AbilityName;
        public Text AbilityInfoText;

        private HeroActiveSkillInfo m_SkillInfo;
        public HeroActiveSkillInfo SkillInfo
        {
            get { return m_SkillInfo; }
            set
            {
                m_SkillInfo = value;
                UpdateSkillInfo();
            }
        }

        public void UpdateUI()
        {
            UpdateSkillInfo();
        }
        
        private void UpdateSkillInfo()
        {
            // A null skill leaves every field showing what it held before.
            if (m_SkillInfo != null) 
            {
                if (!string.IsNullOrEmpty(m_SkillInfo.IconName))
                {
                    // The icon object is activated only when the load callback runs. With no icon
                    // name, the icon is left as it was.
                    ContentResLoadManager.Instance.LoadImage(m_SkillInfo.IconName, Icon, srcImage =>
                    {
                        srcImage.gameObject.SetActive(true);
                    });
                }

                if (AbilityName != null)
                {
                    AbilityName.text = m_SkillInfo.Name;
                }

                if (MPCost != null)
                {
                    // Shows the required action points after an MP label, for example "MP 3".
                    MPCost.text = String.Format("MP {0}", m_SkillInfo.RequiredActionPoint.ToString());
                }
                
                if (AbilityInfoText != null)
                {
                    AbilityInfoText.text = m_SkillInfo.Description;
                }
            }
        }
    }
}
