/*
 * Holds team-wide battle state for the heroes: shared HP, action points, the list of hero objects,
 * and the current monster target. Other classes reach it through Current, which finds the object
 * named "HeroTeam". Initialized takes the active team from TeamSystem. Start then fetches the HP
 * and AP components, sets the AP maximum to the default, and calls ResetData, which fills HP from
 * the team info. Each HeroComponent adds itself through AddTeamMember, which raises the AP maximum
 * by that hero's equipment. AddTeamMemberBySerialID swaps a hero in a slot and rebuilds HP and the
 * AP maximum. Hurt and heal calls show floating text and add the amounts to the level's running
 * totals.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HeroTeamComponent")]
    [RequireComponent(typeof(HpPropertyComponent))]
    [RequireComponent(typeof(ActionPointPropertyComponent))]
    public class HeroTeamComponent : MonoBehaviour
    {
        /// <summary>
        /// Cached by Current after the first successful lookup. Nothing shown here clears it.
        /// </summary>
        protected static HeroTeamComponent m_Current = null;
        protected static readonly float m_DefaultActionPoint = 100.0f;

        protected TeamInfo m_TeamInfo = null;
        protected GameObject m_CurrentTarget = null;

        private HpPropertyComponent m_HPComponent = null;
        private ActionPointPropertyComponent m_APComponent = null;
        public List<GameObject> HeroList = new List<GameObject>();
        [SerializeField]
        private GameObject m_DamageEffect = null;

        [SerializeField]
        protected WheelComponent m_WheelComponent = null;

        [SerializeField]
        public GameObject HPObject = null;

        public bool IsInvicible = false;

        protected float m_CoinDropRate = 0.0f;
        protected float m_ExperienceRate = 0.0f;

        public static HeroTeamComponent Current
        {
            get
            {
                // While the lookup finds nothing, Current returns null and searches again by name
                // on the next call.
                if (null == m_Current)
                {
                    GameObject singleton = GameObject.Find("HeroTeam");
                    if (null != singleton)
                    {
                        m_Current = singleton.GetComponent<HeroTeamComponent>();
                    }
                }

                return m_Current;
            }
        }

        public float CurrentHP
        {
            set
            {
                float amount = value;
                // While IsInvicible is set, any value at or below zero is stored as 1 instead, so
                // the team cannot drop to zero HP through this setter.
                if (this.IsInvicible && amount <= 0)
                {
                    amount = 1;
                }
                m_HPComponent.Value = amount;
            }
            get { return m_HPComponent.Value; }
        }

        public float TotalHP
        {
            get { return m_HPComponent.Max; }
        }

        public float HPRatio
        {
            get { return m_HPComponent.Ratio; }
        }

        public float CurrentActionPoint
        {
            set { m_APComponent.Value = value; }
            get { return m_APComponent.Value; }
        }

        public TeamInfo TeamInfoObject
        {
            get { return m_TeamInfo; }
        }

        public float CoinDropRate
        {
            get
            {
                // Computed lazily on the first read after team info is set, as 1.0 plus each
                // member's rate; for example, members with 0.1 and 0.2 give 1.3. The result is
                // then reused as long as it stays above zero.
                if (m_TeamInfo != null && m_CoinDropRate <= 0.0f)
                {
                    m_CoinDropRate = 1.0f;
                    for (int i = 0; i < m_TeamInfo.MemberCount; ++i)
                    {
                        TeamInfo.MemberInfo memberInfo = GetMemberInfo(i);
                        if (memberInfo != null && memberInfo.Info != null)
                        {
                            m_CoinDropRate += memberInfo.Info.CoinDropRate;
                        }
                    }
                }

                return m_CoinDropRate;
            }
        }

        public float ExperienceRate
        {
            get
            {
                // Uses the same lazy sum as CoinDropRate, starting from 1.0 plus each member's
                // experience rate.
                if (m_TeamInfo != null && m_ExperienceRate <= 0.0f)
                {
                    m_ExperienceRate = 1.0f;
                    for (int i = 0; i < m_TeamInfo.MemberCount; ++i)
                    {
                        TeamInfo.MemberInfo memberInfo = GetMemberInfo(i);
                        if (memberInfo != null && memberInfo.Info != null)
                        {
                            m_ExperienceRate += memberInfo.Info.ExperienceRate;
                        }
                    }
                }

                return m_ExperienceRate;
            }
        }

        public void Initialized()
        {
            // Keeps the previous team info when TeamSystem has no active team. It must run before
            // Start so that ResetData can fill HP from the team info.
            TeamInfo activeTeamInfo = TeamSystem.Instance.GetActiveTeam();
            if (activeTeamInfo != null)
            {
                m_TeamInfo = activeTeamInfo;
            }
        }

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            m_HPComponent = this.gameObject.GetComponent<HpPropertyComponent>();
            m_APComponent = this.gameObject.GetComponent<ActionPointPropertyComponent>();
            // The error is only logged; execution continues, and the next line then needs the AP
            // component.
            if (null == m_HPComponent || null == m_APComponent)
            {
                Debug.LogError("Object should contain HpPropertyComponent & ActionPointPropertyComponent");
            }
            // The maximum is set to the default of 100 here. AddTeamMember skips its AP bonus
            // while m_APComponent is still null, so heroes registered before this Start get no
            // bonus added to the maximum.
            m_APComponent.Initialize(0, 0, m_DefaultActionPoint);

            ResetData();
        }

        public void ResetData()
        {
            m_CurrentTarget = null;
            // Without team info, HP is left untouched; with it, HP is filled back to the team's
            // full total.
            if (m_TeamInfo != null && m_HPComponent != null)
            {
                //HP
                m_HPComponent.Initialize(m_TeamInfo.TotalHP, 0, m_TeamInfo.TotalHP);
            }


            //HERO RESET
            if (null != HeroList)
            {
                // SendMessage with DontRequireReceiver lets objects without a ResetData method
                // pass without error; for heroes, this reaches HeroComponent.ResetData.
                foreach (var hero in HeroList)
                {
                    //Call Hero's reset data
                    hero.SendMessage("ResetData", SendMessageOptions.DontRequireReceiver);
                }
            }

            //Remove BUFF & DEBUFF
            BuffDebuffComponent[] buffDebuffComponents = this.gameObject.GetComponents<BuffDebuffComponent>();
            foreach (var buffDebuffComponent in buffDebuffComponents)
            {
                Object.DestroyImmediate(buffDebuffComponent);
            }
        }

        public TeamInfo.MemberInfo GetMemberInfo(int index)
        {
            if (m_TeamInfo != null)
            {
                return m_TeamInfo.GetMemberInfoBySlotIndex(index);
            }

            return null;
        }

        public void AddTeamMemberBySerialID(int slotIndex, ulong serialID)
        {
            if (m_TeamInfo != null && null != m_WheelComponent)
            {
                //Recalc HP Related Info
                float oldTotalHP = m_TeamInfo.TotalHP;

                // The HP step below runs even when assignment fails, in which case the totals are
                // equal and HP is re-initialized with its current value.
                if (m_TeamInfo.AssignHeroByGUID(slotIndex, serialID))
                {
                    HeroSlotComponent component = m_WheelComponent.GetHeroSlotComponentBySlotIndex(slotIndex);
                    if (null != component)
                    {
                        component.SetupHeroInfo(m_TeamInfo.GetMemberInfoBySlotIndex(slotIndex));
                    }
                }

                // Keeps damage already taken while the total changes. For example, current 300,
                // old total 500 and new total 600 give 400 out of 600.
                float currentHP = m_HPComponent.Value + m_TeamInfo.TotalHP - oldTotalHP;
                m_HPComponent.Initialize(currentHP, 0, m_TeamInfo.TotalHP);
                // Max AP is built again from the default with each hero's equipment, as
                // AddTeamMember adds it, so the new member counts and the replaced one no longer.
                float maxAP = m_DefaultActionPoint;
                // The replaced hero's GameObject is the same one the slot reuses, so it is already
                // in HeroList and now carries the new HeroInfo.
                foreach (GameObject hero in HeroList)
                {
                    HeroComponent heroComponent = (null != hero) ? hero.GetComponent<HeroComponent>() : null;
                    if (null != heroComponent && null != heroComponent.GetHeroInfo())
                    {
                        maxAP = AddMaxActionPoint(heroComponent.GetHeroInfo(), maxAP);
                    }
                }
                m_APComponent.Initialize(m_APComponent.Value, 0.0f, maxAP);
            }
        }

        public void AddTeamMember(GameObject teamMember)
        {
            if (null != teamMember)
            {
                HeroList.Add(teamMember);

                HeroComponent heroComponent = teamMember.GetComponent<HeroComponent>();
                // A hero without HeroInfo, or one added before Start has fetched the AP component,
                // is still listed but does not raise the AP maximum. The current AP value is kept
                // while the maximum grows.
                if (null != heroComponent && m_APComponent != null)
                {
                    HeroInfo heroInfo = heroComponent.GetHeroInfo();
                    if (null != heroInfo)
                    {
                        //Add Max AP
                        m_APComponent.Initialize(m_APComponent.Value, 0, AddMaxActionPoint(heroInfo, m_APComponent.Max));
                    }
                }
            }
        }

        /// <summary>
        /// The given maximum AP with the hero's equipment bonus applied.
        /// </summary>
        private static float AddMaxActionPoint(HeroInfo heroInfo, float maxAP)
        {
            MaxActionPointDataField field = (MaxActionPointDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(
                new MaxActionPointDataField(heroInfo.UnitContent, maxAP), heroInfo.EquipmentInfoObject);
            return field.Value;
        }

        //共有4种Hero在队伍中：1.直接放置的Hero 2.增加了BUFF的Hero 3.Summon 4.Member/Special Hero

        public GameObject GetHeroByInstanceID(int instanceID)
        {
            if (null != HeroList)
            {
                foreach (var hero in HeroList)
                {
                    // Compares the instance ID of the hero GameObject itself, not the ID of any of
                    // its components.
                    if (hero.GetInstanceID() == instanceID)
                    {
                        return hero;
                    }
                }
            }

            return null;
        }

        public GameObject GetHeroByIndex(int index)
        {
            if (null != HeroList)
            {
                foreach (var hero in HeroList)
                {
                    HeroComponent heroComponent = hero.GetComponent<HeroComponent>();
                    if (null != heroComponent && heroComponent.SlotIndex == index)
                    {
                        return hero;
                    }
                }
            }

            // Index 999 maps to the team object itself, but only when no hero has that slot index.
            if (999 == index /*HEADER*/)
            {
                return this.gameObject;
            }


            return null;
        }

        public HeroSlotComponent GetHeroSlotComponentByIndex(int index)
        {
            if (m_WheelComponent != null)
            {
                return m_WheelComponent.GetHeroSlotComponentBySlotIndex(index);
            }

            return null;
        }
        public HeroActiveSkillInfo GetTeamLeaderActiveSkill()
        {
            return (null != m_TeamInfo) ? m_TeamInfo.TeamSkill : null;
        }

        /// <summary>
        /// The team skill button: casts the leader's (slot 0) team skill when the action points
        /// suffice and neither the settings nor a team skill silence hold it; otherwise nothing.
        /// </summary>
        public void TriggerTeamSkill()
        {
            HeroActiveSkillInfo teamSkill = GetTeamLeaderActiveSkill();
            if (null != teamSkill && CurrentActionPoint >= teamSkill.RequiredActionPoint
                && GamePlaySettings.Instance.IsTeamSkillEnabled && !GamePlaySettings.Instance.IsGamePaused
                && null == GetComponent<SilenceTeamSkillBuffComponent>())
            {
                AudioManager.Instance.PlaySound(AudioManager.EventType.TeamSkillTriggered);
                teamSkill.Cast(0);
            }
        }

        /// <summary>
        /// Same lookup as GetMemberInfo.
        /// </summary>
        public TeamInfo.MemberInfo GetMemberInfoByIndex(int index)
        {
            if (m_TeamInfo != null)
            {
                return m_TeamInfo.GetMemberInfoBySlotIndex(index);
            }

            return null;
        }

        public void SetCurrentTarget(GameObject target)
        {
            m_CurrentTarget = target;
        }

        public GameObject GetCurrentTarget()
        {
            // A cached target is kept until SetCurrentTarget or ResetData clears it. Otherwise, a
            // random alive monster is picked and cached, or null is kept when none is alive.
            if (null == m_CurrentTarget)
            {
                List<GameObject> aliveMonsters = MonsterTeamComponent.Current.GetAlivedMonsters();
                if (aliveMonsters != null && aliveMonsters.Count > 0)
                {
                    int index = UnityEngine.Random.Range(0, aliveMonsters.Count);
                    m_CurrentTarget = aliveMonsters[index];
                }
                else
                {
                    m_CurrentTarget = null;
                }
            }

            return m_CurrentTarget;
        }

        public void UpdateHeroesMaskImage()
        {
            if (null != HeroList)
            {
                foreach (var hero in HeroList)
                {
                    var heroAbility = hero.GetComponent<HeroAbilityComponent>();
                    if (null != heroAbility)
                    {
                        heroAbility.UpdateHeroMaskImage();
                    }
                }
            }
        }

        public GameObject GetAdjacencyMember(int whoIndex, int positionCountsToWhom)
        {
            if (null != m_WheelComponent)
            {
                // The modulo applies only to the offset, so for a whoIndex already within the
                // wheel, one add or subtract brings the result into range; for example, 6 slots,
                // whoIndex 5 and offset 2 give 7 - 6 = 1.
                int index = whoIndex + positionCountsToWhom % m_WheelComponent.NumberOfSlots;
                if (index < 0)
                {
                    index += m_WheelComponent.NumberOfSlots;
                }

                if (index >= m_WheelComponent.NumberOfSlots)
                {
                    index -= m_WheelComponent.NumberOfSlots;
                }
                return GetHeroByIndex(index);
            }

            return null;
        }

        /// <summary>
        /// Random comparer; it is not consistent, so List.Sort with it may throw or give an uneven
        /// order.
        /// </summary>
        public int Comparision(GameObject lhs, GameObject rhs)
        {
            return Random.Range(0, 99) % 2 == 0 ? -1 : 1;
        }

        public List<GameObject> GetRandomHeroes(int count)
        {
            if (Current != null)
            {
                // The count is clamped to between 0 and the number of heroes, so a request for
                // more returns every hero in shuffled order.
                count = Mathf.Clamp(count, 0, HeroList.Count);

                List<GameObject> heroes = new List<GameObject>(HeroList);
                // This is a Fisher–Yates shuffle of a copy, so HeroList keeps its order and each
                // ordering is equally likely.
                for (int i = heroes.Count - 1; i > 0; i--)
                {
                    int j = Random.Range(0, i + 1);
                    GameObject tmp = heroes[i];
                    heroes[i] = heroes[j];
                    heroes[j] = tmp;
                }

                if (heroes.Count > count)
                {
                    heroes.RemoveRange(count, heroes.Count - count);
                }

                return heroes;
            }


            return null;
        }

        private void OnHurt(float damageAmount)
        {
            // Sends "Start" to the damage effect's FSM and "TriggerShake" to the main camera's FSM
            // on every call, even when the amount is zero or negative; only the text requires a
            // positive amount.
            if (null != m_DamageEffect)
            {
                PlayMakerFSM FSM = m_DamageEffect.GetComponent<PlayMakerFSM>();
                if (null != FSM)
                {
                    FSM.SendEvent("Start");
                }
            }


            //SCREEN SHAKE EFFECT
            PlayMakerFSM mainCameraFSM = Camera.main.GetComponent<PlayMakerFSM>();
            if (null != mainCameraFSM)
            {
                mainCameraFSM.SendEvent("TriggerShake");
            }

            if (damageAmount > 0.0f)
            {
                PlayHPChangedText(true, damageAmount);
            }
        }

        public void OnHeal(float amount)
        {
            if (amount > 0.0f)
            {
                PlayHPChangedText(false, amount);
            }
        }

        private void PlayHPChangedText(bool isHurt, float amount)
        {
            GameObject textObj = BattleEffectManager.Instance.SpawnEffectByName("DamageText");
            // Without a wheel component, the spawned text object is neither activated nor
            // positioned, and nothing is added to the level totals.
            if (null != textObj && m_WheelComponent != null)
            {
                textObj.SetActive(true);
                Text text = textObj.GetComponent<Text>();
                if (null != text)
                {
                    // Amounts are rounded up, so 12.2 damage shows "-13", and 13 is added to the
                    // level's damage total.
                    int round = Mathf.CeilToInt(amount);
                    text.text = (isHurt ? "-" : "+") + round.ToString();
                    if (isHurt)
                    {
                        text.color = Color.red;
                        LevelSystem.Instance.TotalDamageTakenAmount += (uint)(round);
                    }
                    else
                    {
                        text.color = Color.green;
                        LevelSystem.Instance.TotalHealingAmount += (uint)(round);
                    }
                }

                // The text appears at the HP object's x and y with z set to 0.
                textObj.transform.position = new Vector3(HPObject.transform.position.x, HPObject.transform.position.y, 0);
            }
        }
    }
}
