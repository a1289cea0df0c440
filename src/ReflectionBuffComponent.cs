/*
 * A buff that, for the ReflectionBuff criteria, caps a value at MaxDamage and multiplies it by
 * ReflectRate. It never blocks actions. On a hero team it keeps the effect's animator, so stopping
 * the buff fires the ToEnd trigger before the base class stops the effect. Only ReflectRate is
 * saved and restored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Reflection buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ReflectionBuffComponent")]
    public class ReflectionBuffComponent : BuffDebuffComponent
    {
        public bool IsReflectToAllMonsters = false;
        protected Animator m_Animator = null;
        public float ReflectRate = 1;
        public float MaxDamage = float.MaxValue;
        public string HeroWeaponEffectName = string.Empty;
        /// <summary>
        /// The hash is computed once per instance, so SetTrigger needs no string lookup.
        /// </summary>
        protected readonly int m_EndHash = Animator.StringToHash("ToEnd");

        /// <summary>
        /// Initialize Criteria
        /// </summary>
        ReflectionBuffComponent()
        {
            Criteria = "ReflectionBuff";
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(SerializeFloat(ReflectRate));
        }

        public override void Deserialize(List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                ReflectRate = DeserializeFloat(parameter[0]);
            }
        }

        public override bool IsActionBlockable()
        {
            return false;
        }

        /// <summary>
        /// Apply reflect ratio
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (!string.IsNullOrEmpty(criteria) && criteria == Criteria)
            {
                // A value of 500 with MaxDamage 300 and rate 0.5 gives 150. The cap defaults to
                // float.MaxValue, so it has no effect unless it is set.
                return Mathf.Min(value, MaxDamage) * ReflectRate;
            }

            return value;
        }

        /// <summary>
        /// Effect
        /// </summary>
        protected override void PlayBuffEffect()
        {
            base.PlayBuffEffect();

            if (null != m_Effect)
            {
                HeroTeamComponent hero_team = gameObject.GetComponent<HeroTeamComponent>();
                if (null != hero_team)
                {
                    // Only a host with a hero team keeps the animator, so on other hosts
                    // StopBuffEffect skips the ToEnd trigger.
                    m_Animator = m_Effect.GetComponent<Animator>();
                }
            }
        }

        protected override void StopBuffEffect()
        {
            if (null != m_Animator)
            {
                m_Animator.SetTrigger(m_EndHash);
            }

            base.StopBuffEffect();
        }
    }
}
