/*
 * Builds an action-time gauge each frame. The gain from the game settings goes through each
 * buff/debuff component on the same object, then is added either directly or through a knock-down
 * component, and the indicator is refreshed. CanPerformAction reports a full gauge, and Reset
 * empties it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class ATBPropertyComponent : IndicatorPropertyComponent
    {
        void Update()
        {
            float atb = GamePlaySettings.Instance.GetMonsterATBDeltaTime();
            BuffDebuffComponent[] bdcs = gameObject.GetComponents<BuffDebuffComponent>();
            if (null != bdcs)
            {
                for (int i = 0; i < bdcs.Length; ++i)
                {
                    // Results chain, so the order of the components on the object sets the order
                    // in which the ATBTimeBuff effects apply.
                    atb = bdcs[i].ApplyEffect(atb, "ATBTimeBuff");
                }
            }            

            KnockDownComponent knockDownComponent = gameObject.GetComponent<KnockDownComponent>();
            if (null != knockDownComponent)
            {
                // When a knock-down component is present, it alone computes the new value from the
                // current value and the gain, so the plain addition is skipped.
                m_CurrentValue = knockDownComponent.ComputeNewATBTime(m_CurrentValue, atb);
            }
            else
            {
                m_CurrentValue += atb;
            }
                      
            UpdateIndicator();
        }

        public void SetRatio(float ratio)
        {
            ratio = Mathf.Clamp(ratio, 0f, 1f);
            // For example, a ratio of 1.5 clamps to 1 and gives the full maximum. The indicator is
            // not refreshed here, only on the next Update.
            m_CurrentValue = ratio * m_MaxValue;
        }

        public void Reset()
        {
            m_CurrentValue = 0f;
        }

        public bool CanPerformAction()
        {
            // Update never clamps the value, so it can pass the maximum, and the comparison uses
            // >= so that an overfull gauge still counts as ready.
            return m_CurrentValue >= m_MaxValue;
        }
	}
}
