/*
 * A buff that, after base setup, makes the buffed object the current monster team's target; its
 * criteria is TargetBuff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Target buff data
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/TargetBuffComponent")]
    public class TargetBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Initialize Criteria
        /// </summary>
        TargetBuffComponent()
        {
            Criteria = "TargetBuff";
        }

        public override void Start()
        {
            base.Start();

            // This expects a current monster team to exist when the buff starts.
            MonsterTeamComponent.Current.SetTarget(gameObject);
        }
    }
}
