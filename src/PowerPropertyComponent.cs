/*
 * Computes power on every read. A multiplier starting at 1 passes through each buff/debuff
 * component, then through the team's PowerBuffComponent if one is set, and scales Value together
 * with Times.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class PowerPropertyComponent : MonoBehaviour
	{
		public float Value = 0.0f;
		public GameObject Team = null;
		public float Times = 1.0f;


		public float CurrentValue {
			get {
				float value = 1f;
				BuffDebuffComponent[] bdcs = gameObject.GetComponents<BuffDebuffComponent> ();
				if (null != bdcs) {
					for (int i = 0; i < bdcs.Length; ++i) {                    
						value = bdcs [i].ApplyEffect (value, "PowerBuff");
					}
				}
				if(Team!=null)
				{
				     PowerBuffComponent pbc = Team.GetComponent<PowerBuffComponent>();
					if(pbc!=null)
						value = pbc.ApplyEffect(value,"PowerBuff");
				}
				// For example, a Value of 5, a multiplier of 1.2 and Times of 2 give 12.
				return Value * value * Times;
			}
		}
	}

}
