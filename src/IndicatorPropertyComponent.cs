using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A value kept between a minimum and a maximum, shown on an optional bar. Base of the HP, ATB
    /// and action point properties and of the wheel trigger. Every change made through Value is
    /// reported to OnValueChanged with its signed size, e.g. 80 to 50 reports -30.
    /// </summary>
    public class IndicatorPropertyComponent : MonoBehaviour
    {
        [SerializeField]
        protected IndicatorBarComponent m_IndicatorBar;

        [SerializeField]
        protected float m_CurrentValue = 0f;

        [SerializeField]
        protected float m_MinValue = 0f;

        [SerializeField]
        protected float m_MaxValue = 100f;

        public float Value
        {
            get { return m_CurrentValue; }
            set
            {
                ProcessSetValue(value);
                UpdateIndicator();
            }
        }

        public float Max
        {
            get { return m_MaxValue; }
        }

        /// <summary>
        /// Where the value sits between minimum and maximum, 0 to 1; 0 when the range is empty.
        /// </summary>
        public float Ratio
        {
            get
            {
                float range = m_MaxValue - m_MinValue;
                if (range <= 0f)
                {
                    return 0f;
                }
                return Mathf.Clamp((m_CurrentValue - m_MinValue) / range, 0f, 1f);
            }
        }

        /// <summary>
        /// Sets range and value at once without reporting a change, e.g. a new battle starting at
        /// full HP.
        /// </summary>
        public void Initialize(float value, float min, float max)
        {
            m_MinValue = min;
            m_MaxValue = Mathf.Max(min, max);
            m_CurrentValue = Mathf.Clamp(value, m_MinValue, m_MaxValue);
            UpdateIndicator();
        }

        /// <summary>
        /// Stores the value clamped to the range, then reports the change if there is one.
        /// </summary>
        protected void ProcessSetValue(float value)
        {
            float oldValue = m_CurrentValue;
            m_CurrentValue = Mathf.Clamp(value, m_MinValue, m_MaxValue);
            float delta = m_CurrentValue - oldValue;
            if (delta != 0f)
            {
                OnValueChanged(delta);
            }
        }

        protected virtual void OnValueChanged(float delta)
        {
        }

        /// <summary>
        /// Pushes the current ratio to the bar, if one is assigned.
        /// </summary>
        protected void UpdateIndicator()
        {
            if (null != m_IndicatorBar)
            {
                m_IndicatorBar.SetValue(Ratio);
            }
        }
    }
}
