/*
 * Gives an effective defence equal to the base Value times a multiplier that starts at 1 and
 * passes through each buff/debuff component under the DefenceBuff key.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class DefencePropertyComponent : MonoBehaviour
	{
		public float Value = 0.0f;

        public float CurrentValue
        {
            get { 
                float value = 1f;
                BuffDebuffComponent[] bdcs = gameObject.GetComponents<BuffDebuffComponent>();
                if (null != bdcs)
                {
                    for (int i = 0; i < bdcs.Length; ++i)
                    {
                        value = bdcs[i].ApplyEffect(value, "DefenceBuff");
                    }
                }
                // For example, a Value of 10 with a chained multiplier of 1.2 gives 12, and with
                // no buff components it stays 10.
                return Value * value;
            }
        }
	}

}
