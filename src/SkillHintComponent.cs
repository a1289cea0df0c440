using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The pop-up that describes the ability of the hero under the wheel's pointer while the
    /// player holds the wheel: icon, name, description and cooldown. The battle scene's hint is
    /// used, or an empty one is made when the scene has none.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SkillHintComponent")]
    public class SkillHintComponent : MonoBehaviour
    {
        /// <summary>
        /// The panel shown and hidden; it is a child so this component stays findable while the
        /// hint is hidden.
        /// </summary>
        [SerializeField]
        protected GameObject m_HintPanel;

        [SerializeField]
        protected Image m_Icon;

        [SerializeField]
        protected Text m_Name;

        [SerializeField]
        protected Text m_Description;

        [SerializeField]
        protected Text m_CDTime;

        private static SkillHintComponent m_Instance = null;

        public static SkillHintComponent Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = FindObjectOfType(typeof(SkillHintComponent)) as SkillHintComponent;
                }
                if (null == m_Instance)
                {
                    GameObject hintObject = new GameObject("SkillHint");
                    m_Instance = hintObject.AddComponent<SkillHintComponent>();
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            if (null == m_Instance)
            {
                m_Instance = this;
            }
            SetActive(false);
        }

        void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }

        public void SetActive(bool isActive)
        {
            if (null != m_HintPanel)
            {
                m_HintPanel.SetActive(isActive);
            }
        }

        public void ShowAbilityHint(HeroAbilityInfo abilityInfo)
        {
            if (null == abilityInfo)
            {
                return;
            }

            if (null != m_Icon && !string.IsNullOrEmpty(abilityInfo.IconName))
            {
                ContentResLoadManager.Instance.LoadImage(abilityInfo.IconName, m_Icon);
            }
            if (null != m_Name)
            {
                m_Name.text = abilityInfo.Name;
            }
            if (null != m_Description)
            {
                m_Description.text = abilityInfo.Description;
            }
            if (null != m_CDTime)
            {
                m_CDTime.text = string.Format("{0:0.#}", abilityInfo.CDTime);
            }

            SetActive(true);
        }
    }
}
