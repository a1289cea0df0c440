/*
 * Applies the inherited ColorValue as the start color of every ParticleSystem on this object and
 * its children whenever OnSetColor runs.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Modify start color of the child particle systems.
	/// </summary>
	[AddComponentMenu("Inverse/Effect/ParticleColorModifierComponent")]
	public class ParticleColorModifierComponent : ColorModifierComponent
	{
		protected MeshRenderer m_Renderer;

		protected override void OnSetColor()
		{
			var particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
			if (particleSystems != null)
			{
				foreach(var particleSystem in particleSystems)
				{
					// startColor applies to newly emitted particles; particles already alive keep
					// their color.
					particleSystem.startColor = ColorValue;
				}
			}
		}
	}
}
