using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Normal attack power up buff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/NormalAttackPowerUpBuffComponent")]
    public class NormalAttackPowerUpBuffComponent : BuffDebuffComponent
    {
    }
}
