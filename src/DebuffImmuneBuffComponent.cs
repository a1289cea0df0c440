/*
 * Marker with no behavior: while present, ApplyBuff refuses any debuff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DebuffImmuneBuffComponent")]
    public class DebuffImmuneBuffComponent : BuffDebuffComponent
    {
    }
}
