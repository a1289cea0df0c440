/*
 * A buff that blows up its monster. When the effect plays, it is renamed and moved under the
 * Monster child, which plays the MonsterBlowUp animation, and a coroutine starts. If that child
 * has no Animator, one is added with a controller loaded from Resources. After ExplosionInterval
 * seconds the coroutine deals ExplosionDamage with CriticalTimes through ApplyDamage, then
 * destroys the monster. Interval, damage and critical factor are saved in that order as three
 * float strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Self detonation buff data
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SelfDetonationBuffComponent")]
    public class SelfDetonationBuffComponent : BuffDebuffComponent
    {
        public float ExplosionDamage = 0;
        public float ExplosionInterval = 1.5f;
        public float CriticalTimes = 1.0f;

        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(3);

            parameter.Add(SerializeFloat(ExplosionInterval));
            parameter.Add(SerializeFloat(ExplosionDamage));
            parameter.Add(SerializeFloat(CriticalTimes));
        }

        public override void Deserialize(List<string> parameter)
        {
            // All three entries are required; with fewer, the current interval, damage and
            // critical values stay.
            if (null != parameter && parameter.Count > 2)
            {
                ExplosionInterval = DeserializeFloat(parameter[0]);
                ExplosionDamage = DeserializeFloat(parameter[1]);
                CriticalTimes = DeserializeFloat(parameter[2]);
            }
        }

        protected override void PlayBuffEffect()
        {
            base.PlayBuffEffect();

            if (null != m_Effect)
            {
                Transform monster_root = gameObject.transform.FindChild("Monster");
                if (null != monster_root)
                {
                    m_Effect.name = "MonsterBlowUp";
                    // Change parent, make it independent
                    m_Effect.transform.SetParent(monster_root);

                    // Play blow up animation
                    Animator animator = monster_root.gameObject.GetComponent<Animator>();
                    if (null == animator)
                    {
                        animator = monster_root.gameObject.AddComponent<Animator>();
                        animator.runtimeAnimatorController = Resources.Load("Animations/MonsterBlowUp") as RuntimeAnimatorController;
                    }

                    if (null != animator)
                    {
                        animator.Play("MonsterBlowUp");
                        // Start coroutine to destroy monster
                        StartCoroutine(DestroySelf());

                    }
                }
            }
        }

        public override bool IsActionBlockable()
        {
            return false;
        }

        protected IEnumerator DestroySelf()
        {

            // Comparing against Time.time makes the delay follow scaled game time, so 1.5 seconds
            // at half speed lasts 3 real seconds.
            float stop_time = Time.time + ExplosionInterval;

            while (Time.time < stop_time)
            {
                yield return null;
            }

            // ApplyDamage parameters are shared static state, so they are reset to drop values
            // left by other callers before this damage is set.
            ApplyDamage.ResetParameters();
            ApplyDamage.Power = ExplosionDamage;
            ApplyDamage.CriticalTimes = CriticalTimes;

            // Apply damage
            ApplyDamage.Apply(gameObject,
                (null == HeroTeamComponent.Current) ? null : HeroTeamComponent.Current.gameObject,
                0, true);

            // Destroy monster
            DestroyMonsterSelf.Apply(gameObject);
         }
    }
}
