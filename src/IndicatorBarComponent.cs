using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A bar that shows a 0 to 1 fill: HP and ATB bars, gem recharge, ability cooldown masks and
    /// buff timers. The fill goes to the assigned image, or to the Image on this object.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/IndicatorBarComponent")]
    public class IndicatorBarComponent : MonoBehaviour
    {
        [SerializeField]
        protected Image m_FillImage;

        protected float m_Value = 1f;

        void Awake()
        {
            if (null == m_FillImage)
            {
                m_FillImage = gameObject.GetComponent<Image>();
            }
        }

        /// <summary>
        /// Values outside 0..1 are clamped; a value that is not a number, such as 0/0 from a
        /// zero-length timer, counts as empty.
        /// </summary>
        public void SetValue(float value)
        {
            if (float.IsNaN(value))
            {
                value = 0f;
            }
            m_Value = Mathf.Clamp(value, 0f, 1f);
            if (null != m_FillImage)
            {
                m_FillImage.fillAmount = m_Value;
            }
        }
    }
}
