/*
 * Damage-over-time buff that, on each trigger, also heals its caster by HealTimes times the damage
 * dealt. The caster is found on first use and kept. A MonsterIndex of 0 or more picks that monster
 * from the current monster team, but only while the level is on WaveIndex; otherwise the hero team
 * is used. The save list extends the base three values with the heal multiplier and the two
 * indexes.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DamageOverTimeAndHealCasterBuffComponent")]
    public class DamageOverTimeAndHealCasterBuffComponent : DamageOverTimeBuffComponent
    {
        public float HealTimes;
        /// <summary>
        /// Values below 0 mark the hero team as the caster.
        /// </summary>
        public int MonsterIndex = -1;
        /// <summary>
        /// Wave the casting monster belongs to; checked only when MonsterIndex is 0 or more.
        /// </summary>
        public int WaveIndex = -1;

        protected GameObject m_Caster;
        protected LevelComponent m_LevelComponent;

        public override void Start()
        {
            base.Start();

            // The level is looked up once, by the object named "CurrentLevel", for the wave check
            // in OnTrigger.
            if (null == m_LevelComponent)
            {
                GameObject currentLevel = GameObject.Find("CurrentLevel");
                if (null != currentLevel)
                {
                    m_LevelComponent = currentLevel.GetComponent<LevelComponent>();
                }
            }
        }

        /// <summary>
        /// The first three entries match the base layout; Deserialize needs all six.
        /// </summary>
        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(6);
            parameter.Add(SerializeFloat(Power));
            parameter.Add(SerializeFloat(EquipmentPower));
            parameter.Add(SerializeFloat(PowerTimes));
            parameter.Add(SerializeFloat(HealTimes));
            parameter.Add(MonsterIndex.ToString());
            parameter.Add(WaveIndex.ToString());
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 5)
            {
                Power = DeserializeFloat(parameter[0]);
                EquipmentPower = DeserializeFloat(parameter[1]);
                PowerTimes = DeserializeFloat(parameter[2]);
                HealTimes = DeserializeFloat(parameter[3]);
                MonsterIndex = int.Parse(parameter[4]);
                WaveIndex = int.Parse(parameter[5]);
            }
        }

        protected override void OnTrigger()
        {
            ApplyDamage.ResetParameters();
            ApplyDamage.Power = Power;
            ApplyDamage.PowerTimes = PowerTimes;
            ApplyDamage.EquipmentPower = EquipmentPower;
            // The damage value returned here sets the size of the heal.
            float damage = ApplyDamage.Apply(null, this.gameObject);
            // While no caster is found, the lookup repeats on each trigger; if the wave has moved
            // on, the monster caster is not found and no heal is given.
            if (null == m_Caster)
            {
                if (MonsterIndex >= 0)
                {
                    if (null != m_LevelComponent
                        && m_LevelComponent.CurrentWaveIndex == WaveIndex)
                    {
                        m_Caster = MonsterTeamComponent.Current.GetMonsterByIndex(MonsterIndex);
                    }
                }
                else
                {
                    m_Caster = HeroTeamComponent.Current.gameObject;
                }
            }
            if (null != m_Caster)
            {
                ApplyHeal.ResetParameters();
                // Example: 200 damage with HealTimes 0.1 heals the caster for 20.
                ApplyHeal.Power = HealTimes * damage;
                ApplyHeal.Apply(m_Caster, m_Caster);
            }
        }
    }
}
