/*
 * Health indicator that turns changes in its value into OnHurt or OnHeal messages to the object's
 * components, always sending a positive amount.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class HpPropertyComponent : IndicatorPropertyComponent
    {
	    protected override void OnValueChanged(float amount)
		{
			if (amount < 0f) {
                // The amount is negated so that receivers get a positive damage amount, and a
                // change of zero sends neither message.
                gameObject.SendMessage("OnHurt", -amount, SendMessageOptions.DontRequireReceiver);
            } else if (amount > 0f) {
                gameObject.SendMessage("OnHeal", amount, SendMessageOptions.DontRequireReceiver);
			}
		}

        public void SetRatio(float ratio)
        {
            ratio = Mathf.Clamp(ratio, 0f, 1f);
            m_CurrentValue = ratio * m_MaxValue;
            // Unlike the ATB version, this refreshes the indicator at once.
            UpdateIndicator();
        }

        public void IncreaseHPAmountWhenHPGreaterZero(float amount)
        {
            // A value at or below zero is left unchanged, so this cannot raise health from zero.
            if (this.Value > 0f)
            {
                this.Value += amount;
            }
        }
	}
}
