using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The icon of the skill a monster will cast next, shown on its UI. An empty icon name hides
    /// it.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ShowMonsterSkillIconComponent")]
    public class ShowMonsterSkillIconComponent : MonoBehaviour
    {
        [SerializeField]
        protected Image m_SkillIcon;

        public void UpdateSkillIcon(string iconName)
        {
            if (null == m_SkillIcon)
            {
                return;
            }

            if (string.IsNullOrEmpty(iconName))
            {
                m_SkillIcon.enabled = false;
                return;
            }

            m_SkillIcon.enabled = true;
            ContentResLoadManager.Instance.LoadImage(iconName, m_SkillIcon);
        }
    }
}
