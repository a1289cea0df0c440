/*
 * Action-point indicator that adds nothing to the inherited indicator behaviour.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class ActionPointPropertyComponent : IndicatorPropertyComponent
	{
		void Start () {
		
		}

	}
}
