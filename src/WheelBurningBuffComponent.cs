using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Wheel burning buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/WheelBurningBuffComponent")]
    public class WheelBurningBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Flat damage dealt every time the buff triggers.
        /// </summary>
        public float DamageAmount = 0;
        // Rotation damage = TotalHP * ExtraDamageRatio * AngleDelta
        public float ExtraDamageRatio = 0;

        /// <summary>
        /// Number of skill matches after which the buff removes itself; at 0 or less the first
        /// match removes it.
        /// </summary>
        public int TotalSkillMatchCount = 0;
        protected int m_SkillMatchCount = 0;

        /// <summary>
        /// Used to rebuild effect
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Reset parent transform
            if (null != m_Effect)
            {
                GameObject wheel_effect = GameObject.Find("WheelEffectList");
                if (null != wheel_effect)
                {
                    m_Effect.transform.SetParent(wheel_effect.transform);
                    m_Effect.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(4);

            parameter.Add(SerializeFloat(DamageAmount));
            parameter.Add(SerializeFloat(ExtraDamageRatio));
            parameter.Add(TotalSkillMatchCount.ToString());
            // The running match count is saved too, so a restored buff carries on from the same
            // progress.
            parameter.Add(m_SkillMatchCount.ToString());
        }

        public override void Deserialize(List<string> parameter)
        {
            if (null != parameter && parameter.Count > 3)
            {
                DamageAmount = DeserializeFloat(parameter[0]);
                ExtraDamageRatio = DeserializeFloat(parameter[1]);
                TotalSkillMatchCount = int.Parse(parameter[2]);
                m_SkillMatchCount = int.Parse(parameter[3]);
            }
        }

        /// <summary>
        /// Damage grows with total hero HP and the angle turned, for example 0.001 × 1000 HP × 30
        /// degrees = 30; Abs makes either direction hurt, and no turn does no damage.
        /// </summary>
        public void ApplyRotationDamage(float degree)
        {
            float damage = Mathf.Abs(degree * ExtraDamageRatio * HeroTeamComponent.Current.TotalHP);
            if (damage > 0f)
            {
                ApplyDamage(damage);
            }
        }

        /// <summary>
        /// Counts one skill match and removes the component once the total is reached.
        /// </summary>
        public void ApplySkillMatch()
        {
            ++m_SkillMatchCount;

            // Destroy when the skill match count is reached
            if (m_SkillMatchCount >= TotalSkillMatchCount)
            {
                // Not play effect, since the effect has been played
                UnityEngine.Object.DestroyImmediate(this);
            }
        }

        /// <summary>
        /// Damage once when trigger it
        /// </summary>
        protected override void OnTrigger()
        {
            ApplyDamage(DamageAmount);
        }

        /// <summary>
        /// Apply damage
        /// </summary>
        protected void ApplyDamage(float damage)
        {
            // The damage parameters are shared static state, so they are reset before the power is
            // set.
            GalriVo.Inverse.ApplyDamage.ResetParameters();
            GalriVo.Inverse.ApplyDamage.Power = damage;
            // Use monster as source to filter hero team
            GalriVo.Inverse.ApplyDamage.Apply(null, gameObject, 0, false);
        }
    }
}
