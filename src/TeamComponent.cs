using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base of the units that fight on the heroes' side of the wheel; HeroComponent derives from
    /// it.
    /// </summary>
    public class TeamComponent : MonoBehaviour
    {
    }
}
