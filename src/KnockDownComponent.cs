using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Knock-down of a monster. Hits count CurrentHitCount down from KnockDownHitCount; when it
    /// runs out the monster is knocked down: its ATB loses ATBDeductRatio of its value once and
    /// stops growing for KnockDownedTime seconds, then the count starts again.
    /// Example: 5 hits, 3 s, ratio 0.05 and an ATB of 8 gives 7.6, held for 3 s.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/KnockDownComponent")]
    public class KnockDownComponent : MonoBehaviour
    {
        private int m_KnockDownHitCount = 5;
        private int m_CurrentHitCount = 5;
        private float m_KnockDownedTime = 3f;
        private float m_ATBDeductRatio = 0.05f;

        private float m_RemainingKnockDownTime = 0f;
        private bool m_IsDeductPending = false;

        /// <summary>
        /// Hits needed for a knock-down; setting it starts the count again.
        /// </summary>
        public int KnockDownHitCount
        {
            get { return m_KnockDownHitCount; }
            set
            {
                m_KnockDownHitCount = value;
                m_CurrentHitCount = value;
            }
        }

        public float KnockDownedTime
        {
            get { return m_KnockDownedTime; }
            set { m_KnockDownedTime = value; }
        }

        /// <summary>
        /// Share of the ATB lost on a knock-down. The content table gives a percent (5 for 5%),
        /// the default a ratio (0.05); a value above 1 is read as a percent.
        /// </summary>
        public float ATBDeductRatio
        {
            get { return m_ATBDeductRatio; }
            set { m_ATBDeductRatio = value > 1f ? value * 0.01f : value; }
        }

        protected bool IsKnockedDown
        {
            get { return m_RemainingKnockDownTime > 0f; }
        }

        /// <summary>
        /// Hits left before the next knock-down. Lowering it to 0 or below knocks the monster down,
        /// unless it is down already or knock-down is switched off (KnockDownHitCount 0 or less).
        /// </summary>
        public int CurrentHitCount
        {
            get { return m_CurrentHitCount; }
            set
            {
                m_CurrentHitCount = value;
                if (m_CurrentHitCount <= 0)
                {
                    m_CurrentHitCount = m_KnockDownHitCount;
                    if (m_KnockDownHitCount > 0 && !IsKnockedDown && m_KnockDownedTime > 0f)
                    {
                        m_RemainingKnockDownTime = m_KnockDownedTime;
                        m_IsDeductPending = true;
                    }
                }
            }
        }

        /// <summary>
        /// The monster's ATB for this frame, given its value and the frame's gain: the gain is
        /// dropped while knocked down, and the knock-down's loss is taken on the first frame.
        /// </summary>
        public float ComputeNewATBTime(float currentValue, float deltaValue)
        {
            if (m_IsDeductPending)
            {
                m_IsDeductPending = false;
                currentValue = Mathf.Max(0f, currentValue - currentValue * m_ATBDeductRatio);
            }

            if (IsKnockedDown)
            {
                m_RemainingKnockDownTime -= GamePlaySettings.Instance.GetMonsterATBDeltaTime();
                return currentValue;
            }

            return currentValue + deltaValue;
        }

        /// <summary>
        /// Ends a knock-down in progress and starts the hit count again.
        /// </summary>
        public void Reset()
        {
            m_RemainingKnockDownTime = 0f;
            m_IsDeductPending = false;
            m_CurrentHitCount = m_KnockDownHitCount;
        }
    }
}
