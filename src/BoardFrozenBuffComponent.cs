/*
 * Puts a frozen-board effect on the object named "WheelEffectList", counts clicks against a
 * target, and deals damage when the buff ends. Start spawns the effect and wires its Animator and
 * AnimatorDelegateComponent. Each AddClickCount raises m_ClickedCount and moves the animation to a
 * stage chosen from the clicked fraction. When the finish animation ends, OnAnimationFinished
 * destroys the component, and the base OnDestroy calls OnDeInit. OnDeInit deals damage with
 * IceBreakingDamageRatio if the clicks reached ClickCount, or with FrozenDamageRatio if they did
 * not. m_ClickedCount is saved with the other parameters, so a restored buff keeps its progress.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/BoardFrozenBuffComponent")]
    public class BoardFrozenBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Base power handed to ApplyDamage when the buff ends.
        /// </summary>
        public float Power;
        /// <summary>
        /// Equipment power handed to ApplyDamage alongside Power.
        /// </summary>
        public float EquipmentPower;
        /// <summary>
        /// Damage multiplier used when the buff ends before m_ClickedCount reaches ClickCount.
        /// </summary>
        public float FrozenDamageRatio = 1;
        /// <summary>
        /// Damage multiplier used when m_ClickedCount has reached ClickCount by the time the buff
        /// ends.
        /// </summary>
        public float IceBreakingDamageRatio = 1;
        /// <summary>
        /// Clicks needed to break the ice, and the divisor for the stage fraction; with 0, the
        /// unclicked count 0 already meets it in OnDeInit.
        /// </summary>
        public int ClickCount;
        /// <summary>
        /// Clicks so far; raised only by AddClickCount and written back by Deserialize.
        /// </summary>
        protected int m_ClickedCount;

        /// <summary>
        /// Board effect spawned in Start and returned to BattleEffectManager in StopBuffEffect.
        /// </summary>
        protected GameObject m_FrozenBoardEffect;
        /// <summary>
        /// Last stage picked by ApplyAnimation, from 0 to 3.
        /// </summary>
        protected int m_StageIndex;
        protected Animator m_FrozenBoardAnimator;
        protected AnimatorDelegateComponent m_AnimatorDelegator;

        /// <summary>
        /// base.Start runs first because it spawns m_Effect through PlayBuffEffect, and that effect
        /// is then moved under WheelEffectList. If WheelEffectList is missing, no board effect is
        /// spawned and OnAnimationFinished is never wired.
        /// </summary>
        public override void Start()
        {
            base.Start();
            GameObject go = GameObject.Find("WheelEffectList");
            if (null != go)
            {
                if (null != m_Effect)
                {
                    m_Effect.transform.SetParent(go.transform);
                }

                m_FrozenBoardEffect = BattleEffectManager.Instance.SpawnEffectByName("FrozenBoard");
                if (null != m_FrozenBoardEffect)
                {
                    m_FrozenBoardEffect.transform.position = go.transform.position;
                    m_FrozenBoardAnimator = m_FrozenBoardEffect.GetComponent<Animator>();
                    if (null != m_FrozenBoardAnimator)
                    {
                        // The start animation plays from time 0, then ApplyAnimation sets the
                        // stage, so a count already set by Deserialize shows at once.
                        m_FrozenBoardAnimator.Play("FrozenBoard_start", -1, 0f);
                        ApplyAnimation();
                    }

                    m_AnimatorDelegator = m_FrozenBoardEffect.GetComponent<AnimatorDelegateComponent>();
                    if (null != m_AnimatorDelegator)
                    {
                        // Once the effect's animation finishes, the component destroys itself, and
                        // OnDeInit then deals the damage.
                        m_AnimatorDelegator.AnimationFinishedEventHandler = OnAnimationFinished;
                    }
                }
            }
        }

        /// <summary>
        /// Six entries in a fixed order: ClickCount comes third and IceBreakingDamageRatio fourth,
        /// and Deserialize reads them by these same indexes.
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(6);
            parameter.Add(SerializeFloat(Power));
            parameter.Add(SerializeFloat(EquipmentPower));
            parameter.Add(SerializeFloat(FrozenDamageRatio));
            parameter.Add(ClickCount.ToString());
            parameter.Add(SerializeFloat(IceBreakingDamageRatio));
            parameter.Add(m_ClickedCount.ToString());
        }

        public override void Deserialize(List<string> parameter)
        {
            // With fewer than six entries nothing is read and the current values stay; int.Parse
            // throws on an entry that is not an integer.
            if (null != parameter && parameter.Count > 5)
            {
                Power = DeserializeFloat(parameter[0]);
                EquipmentPower = DeserializeFloat(parameter[1]);
                FrozenDamageRatio = DeserializeFloat(parameter[2]);
                ClickCount = int.Parse(parameter[3]);
                IceBreakingDamageRatio = DeserializeFloat(parameter[4]);
                m_ClickedCount = int.Parse(parameter[5]);
            }
        }

        /// <summary>
        /// Each click raises the count by one and refreshes the animation stage at once.
        /// </summary>
        public void AddClickCount()
        {
            ++m_ClickedCount;
            ApplyAnimation();
        }

        /// <summary>
        /// Runs from the base OnDestroy, but not while the application quits. For example, with
        /// ClickCount 3, three clicks use IceBreakingDamageRatio and two use FrozenDamageRatio.
        /// </summary>
        protected override void OnDeInit()
        {
            if (m_ClickedCount >= ClickCount)
            {
                ApplyDamage(IceBreakingDamageRatio);
            }
            else
            {
                ApplyDamage(FrozenDamageRatio);
            }
        }

        protected void ApplyDamage(float ratio)
        {
            // No damage is dealt while either the hero or the monster ATB is paused.
            if (GamePlaySettings.Instance.IsHeroATBPaused || GamePlaySettings.Instance.IsMonsterATBPaused)
            {
                return;
            }
            // ApplyDamage is static shared state, so it is reset before this buff's values are
            // set, then applied with no source and this object as the target.
            GalriVo.Inverse.ApplyDamage.ResetParameters();
            GalriVo.Inverse.ApplyDamage.Power = Power;
            GalriVo.Inverse.ApplyDamage.PowerTimes = ratio;
            GalriVo.Inverse.ApplyDamage.EquipmentPower = EquipmentPower;
            GalriVo.Inverse.ApplyDamage.Apply(null, this.gameObject);
        }

        /// <summary>
        /// The base call recycles m_Effect first, then the board effect is recycled and the field
        /// cleared.
        /// </summary>
        protected override void StopBuffEffect()
        {
            base.StopBuffEffect();
            if (null != m_FrozenBoardEffect)
            {
                BattleEffectManager.Instance.RecycleObject(m_FrozenBoardEffect);
            }
            m_FrozenBoardEffect = null;
        }

        protected void OnAnimationFinished()
        {
            // Removing this component runs OnDestroy, which leads to the damage in OnDeInit.
            Destroy(this);
        }

        protected void ApplyAnimation()
        {
            // Example with ClickCount 4: 0 or 1 clicks give stage 0 (0 and 0.25), 2 give stage 1
            // (0.5), 3 give stage 2 (0.75), and 4 or more give stage 3.
            float stage = (float)m_ClickedCount / (float)ClickCount;
            if (stage < 0.333333f)
            {
                m_StageIndex = 0;
            }
            else if (stage <= 0.666667f)
            {
                m_StageIndex = 1;
            }
            else if (stage < 1)
            {
                m_StageIndex = 2;
            }
            else
            {
                m_StageIndex = 3;
            }
            if (null != m_FrozenBoardAnimator)
            {
                // Passes the stage to the Animator's "StageIndex" integer parameter.
                m_FrozenBoardAnimator.SetInteger("StageIndex", m_StageIndex);
            }
        }
    }
}
