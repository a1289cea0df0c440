using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Multiplier on a hero's normal attack power while the hero sits next to the one that grants
    /// it; HeroComponent.NormalAttackPowerPoint applies it, e.g. 40 power with Times 1.5 gives 60.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/AdjacentNormalAttackPowerUpComponent")]
    public class AdjacentNormalAttackPowerUpComponent : MonoBehaviour
    {
        public float Times = 1f;
    }
}
