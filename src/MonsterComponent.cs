/*
 * Drives one enemy in battle. It turns a MonsterInfo record into values on its sibling HP, power,
 * defence and ATB components at the current difficulty, and handles targeting, death, revival,
 * damage text and loot. SetupMonster stores the record and calls RebuildMonster, and later calls
 * to RebuildMonster may repeat the build with a new difficulty. Awake registers the GameObject
 * with MonsterTeamComponent.Current and OnDestroy removes it, so the team holds references to live
 * monsters. BreakOff is shared by Suspend and Inactivate to strip the collider, knockdown state,
 * buffs and targeting. The Dropped flag links SpawnDropEffect, ReActivate and HasDrop: once it is
 * set, HasDrop stays false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/MonsterComponent")]
    [RequireComponent(typeof(HpPropertyComponent))]
    [RequireComponent(typeof(PowerPropertyComponent))]
    [RequireComponent(typeof(ATBPropertyComponent))]
    [RequireComponent(typeof(DefencePropertyComponent))]
    public class MonsterComponent : MonoBehaviour
    {
        #region constant

        #endregion constant

        #region internal data
        /// <summary>
        /// Set by SetupMonster. MasterID and ID read it without a null check, so they need
        /// SetupMonster to have run first.
        /// </summary>
        protected MonsterInfo m_ClonedMonsterInfo;
        
        private HpPropertyComponent m_HPComponent;
        private PowerPropertyComponent m_PowerComponent;
        private ATBPropertyComponent m_ATBComponent;
        private DefencePropertyComponent m_DefenceComponent;
		[SerializeField]
		private GameObject m_UIContainer;
        [SerializeField]
		private GameObject m_TargetMark;
        [SerializeField]
        private GameObject m_UIGroup;
        private SpineAnimationController m_SpineAnimationController;
        /// <summary>
        /// Starts at 0; together with m_BuiltMonsterInfo it tells RebuildMonster which stats are
        /// already applied.
        /// </summary>
        private int m_Difficulty;
        /// <summary>
        /// The record RebuildMonster last applied. It is compared by reference with
        /// m_ClonedMonsterInfo, so a different instance holding the same data still forces a
        /// rebuild.
        /// </summary>
        private MonsterInfo m_BuiltMonsterInfo;

        public int SerialID;

		[SerializeField]
		protected int    m_AttackPoint;
        [SerializeField]
        protected int    m_Experience;
        [SerializeField]
        protected int    m_Coin;

        [SerializeField]
        protected GameObject m_DropTemplate;
        /// <summary>
        /// Set by SpawnDropEffect and ReActivate; once true, HasDrop returns false.
        /// </summary>
        public bool Dropped;

        #endregion internal data
        /// <summary>
        /// Set in OnApplicationQuit so that OnDestroy skips unregistering while the application
        /// shuts down.
        /// </summary>
        private bool m_IsQuitting;

        /// <summary>
        /// Finds the SpineAnimationController among the children on first use and caches it. While
        /// none is found, each access searches again.
        /// </summary>
        private SpineAnimationController SpineAnimationController
        {
            get
            {
                if (null == m_SpineAnimationController)
                {
                    m_SpineAnimationController = gameObject.GetComponentInChildren<SpineAnimationController>();
                }

                return m_SpineAnimationController;
            }
        }
        public float CurrentHP
        {
            get { return m_HPComponent.Value; }
            set { m_HPComponent.Value = value; }
        }
        public float PowerPoint
        {
            get { return m_PowerComponent.CurrentValue; }
        }
        public float Critical
        {
            // Critical is fixed at 1 for every monster.
            get { return 1f; }
        }
        public float Defence
        {
            get { return m_DefenceComponent.CurrentValue;}
        }
        public float CurrentATBValue
        {
            get { return m_ATBComponent.Value; }
            set { m_ATBComponent.Value = value; }
        }
		public int MasterID
		{
			get { return m_ClonedMonsterInfo.MasterID; }
		}
        public int ID
        {
            get { return m_ClonedMonsterInfo.ID; }
        }
        public bool HasDrop
        {
            // True only when there is a record, the record has an item drop or positive gold at
            // the current difficulty, and Dropped is still false.
            get { return m_ClonedMonsterInfo != null && (m_ClonedMonsterInfo.HasDrop(LevelSystem.Instance.IntDifficulty)
				|| m_ClonedMonsterInfo.GetDropGold(LevelSystem.Instance.IntDifficulty) > 0) && !Dropped; }
        }
        public int KnockdownHitCount
        {
            // Reads at the current LevelSystem difficulty, not the one RebuildMonster last used;
            // it returns 0 when there is no record.
            get { return m_ClonedMonsterInfo != null ? m_ClonedMonsterInfo.GetKnockdownHitCounts(LevelSystem.Instance.IntDifficulty) : 0; }
        }

        #region MonoBehaviour functions
        private void Awake()
        {
            // These lookups rely on RequireComponent to put all four property components on this
            // GameObject.
            m_HPComponent = gameObject.GetComponent<HpPropertyComponent>();
            m_PowerComponent = gameObject.GetComponent<PowerPropertyComponent>();
            m_ATBComponent = gameObject.GetComponent<ATBPropertyComponent>();
            m_DefenceComponent = gameObject.GetComponent<DefencePropertyComponent>();

            // Registered in Awake, so the team knows about the monster before Start or
            // SetupMonster runs.
            MonsterTeamComponent.Current.AddMonstersReference(gameObject);
        }

        private void OnApplicationQuit()
        {
            m_IsQuitting = true;
        }

        private void OnDestroy()
        {
            if (!m_IsQuitting)
            {
                MonsterTeamComponent.Current.RemoveMonsterReference(gameObject);
            }
        }
        private void Start()
        {

        }

        /// <summary>
        /// Each frame, if the ATB component is disabled and no attack animation is playing, it is
        /// re-enabled. ATB filling therefore resumes only after the attack animation ends.
        /// </summary>
        private void Update()
        {
            if (null != SpineAnimationController
                && null != m_ATBComponent)
            {
                if (SpineAnimationController.IsPlayAttackAnimation() == false
                    && m_ATBComponent.enabled == false)
                {
                    m_ATBComponent.enabled = true;
                }
            }
        }
        #endregion MonoBehaviour functions

        #region public functions

		public float GetCurrentATBRatio()
		{
			if (null != m_ATBComponent)
			{
				// Falls back to 0 when no ATB component was cached.
				return m_ATBComponent.Ratio;
			}

			return 0f;
		}

        public float GetCurrentHPRatio()
        {
            if (null != m_HPComponent)
            {
                return m_HPComponent.Ratio;
            }

            return 0f;
        }

		public void AdjustUIOffset(Vector2 offset)
		{
			if (null != m_UIContainer)
			{
				// z is set to 0 because only a 2D offset is given.
				m_UIContainer.transform.localPosition = new Vector3(offset.x, offset.y);
			}
		}

		/// <summary>
		/// Works only if the UI container has a CanvasGroup; without one the call does nothing.
		/// </summary>
		public void SetUIContainerAlpha(float alpha)
		{
			if (m_UIContainer != null)
			{
				CanvasGroup group = m_UIContainer.GetComponent<CanvasGroup>();
				if (group != null)
				{
					group.alpha = alpha;
				}
			}
		}
        public void RunAnimation(string animationName)
        {
            if (null != SpineAnimationController)
            {
                SpineAnimationController.PlayAnimation(animationName);
            }
        }

        public void SpawnDropEffect()
        {
            // Loads the drop effect prefab from Resources, places it at the monster's world
            // position under TopMostCanvas, and then marks the monster as Dropped.
            GameObject panel = GameObject.Find("TopMostCanvas");
            GameObject objEffect = (GameObject)Resources.Load<GameObject>("Prefabs/GamePlay/DropEffect");
            GameObject objIst = (GameObject)GameObject.Instantiate(objEffect);

            if (null != objIst)
            {
                objIst.transform.SetParent(panel.transform);
                objIst.transform.position = gameObject.transform.position;
            }
            Dropped = true;
        }

        /// <summary>
        /// Stores the given record and builds it at the difficulty LevelSystem reports now.
        /// </summary>
        public bool SetupMonster(MonsterInfo monsterInfo)
        {
            m_ClonedMonsterInfo = monsterInfo;
            return RebuildMonster(LevelSystem.Instance.IntDifficulty);
            
        }  


        /// <summary>
        /// Rebuilding the same monster info for the same difficulty returns true without touching
        /// any stats. With isRenew false the old HP ratio is kept, so a monster at 50% HP stays at
        /// 50% of its new maximum.
        /// </summary>
        public bool RebuildMonster(int newDifficulty,bool isRenew=true)
        {
            // m_Difficulty starts at 0 and m_BuiltMonsterInfo at null, so the first call with a
            // record always proceeds, even at difficulty 0.
            if (m_Difficulty == newDifficulty && m_BuiltMonsterInfo == m_ClonedMonsterInfo)
            {
                return true;
            }
            if (m_ClonedMonsterInfo == null)
            {
                return false;
            }

            // setup the monster components.
            if (null != m_HPComponent)
            {
                // The ratio must be read before Initialize replaces the HP values. Otherwise the
                // isRenew false path would reapply the new ratio instead of the old one.
                float oldHPRatio = m_HPComponent.Ratio;
                float hp = m_ClonedMonsterInfo.GetHP(newDifficulty);
                m_HPComponent.Initialize(hp, 0.0f, (float)hp);
                if(isRenew==false)
                    m_HPComponent.SetRatio(oldHPRatio);
            }

            if (null != m_PowerComponent)
            {
                m_PowerComponent.Value = m_ClonedMonsterInfo.GetPower(newDifficulty);
            }

            if (null != m_DefenceComponent)
            {
                m_DefenceComponent.Value = m_ClonedMonsterInfo.GetDefence(newDifficulty); ;
            }

            // A monster whose record cannot be knocked down loses its KnockDownComponent for good.
            // A later rebuild with a record that can be knocked down then finds no component and
            // skips this setup.
            KnockDownComponent knockDownComponent = gameObject.GetComponent<KnockDownComponent>();
            if (null != knockDownComponent)
            {
                if (m_ClonedMonsterInfo.CanBeKnockedDown)
                {
                    knockDownComponent.KnockDownHitCount = m_ClonedMonsterInfo.GetKnockdownHitCounts(newDifficulty);
                    knockDownComponent.KnockDownedTime = m_ClonedMonsterInfo.GetKnockdownTimeDuration(newDifficulty);
                    knockDownComponent.ATBDeductRatio = m_ClonedMonsterInfo.GetATBDeductRatio(newDifficulty);
                }
                else
                {
                    //Disable knockdown functionality,and remove this component.
                    DestroyImmediate(knockDownComponent);
                }
            }
            
            bool result = false;
            // The pool is looked up by its type name given as a string.
            MonsterSkillPoolComponent pool = gameObject.GetComponent("MonsterSkillPoolComponent") as MonsterSkillPoolComponent;
            List<MonsterSkillTerms> skillTermsList = m_ClonedMonsterInfo.GetSkillTermsList(newDifficulty);
            // result stays false when the skill pool or the skill list is missing. The stats above
            // are still applied, and the difficulty and record are still stored, so a repeat call
            // with the same arguments returns true.
            if ((pool != null) && (skillTermsList != null))
            {                
                result = pool.SetupSkill(skillTermsList);
                if (null != m_ATBComponent)
                {
                    // The ATB component is reinitialised from the pool only when a skill pool and
                    // a skill list were both present.
                    m_ATBComponent.Initialize(pool.RandomStartTime, 0f, pool.CurrentSkillTime);
                }
            }
            // Recorded last, so the early return at the top matches only after a full rebuild
            // attempt.
            m_Difficulty = newDifficulty;
            m_BuiltMonsterInfo = m_ClonedMonsterInfo;
            return result;
        }


        public void ResetMonster()
        {
            if (null != m_ATBComponent)
            {
                m_ATBComponent.Reset();
            }

            // Clear trigger operation once the atb reaches the limit.
            PlayMakerFSM playMaker = gameObject.GetComponent<PlayMakerFSM>();
            // Clears the FSM's attack flags and the cast effect's start time, so the next ATB
            // cycle starts from a clean attack state. FSM variables not found by name are skipped.
            if (playMaker != null)
            {
                HutongGames.PlayMaker.FsmGameObject castEffects = playMaker.Fsm.Variables.FindFsmGameObject("CastEffect");
                if (castEffects != null && castEffects.Value != null)
                {
                    GroupParticleComponent comp = castEffects.Value.GetComponent<GroupParticleComponent>();
                    if (comp != null)
                    {
                        comp.StartLiftTime = 0f;
                    } 
                }
                
                HutongGames.PlayMaker.FsmBool playAttackEventParam = playMaker.FsmVariables.GetFsmBool("IsPerformAttack");
                if (playAttackEventParam != null)
                {
                    playAttackEventParam.Value = false;
                }
                
                playAttackEventParam = playMaker.FsmVariables.GetFsmBool("IsGetNextSkill");
                if (playAttackEventParam != null)
                {
                    playAttackEventParam.Value = false;
                }    
                      
            } 
        }

        public void BreakOff()
        {
            // Disabling the collider stops OnMouseUp from firing, so a monster that has broken off
            // can no longer be picked as a target by clicking.
            BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
            if (null != boxCollider)
            {
                boxCollider.enabled = false;
            }

            // if there is any residual knockdown state for this monster,clear it.
            KnockDownComponent knockdown = gameObject.GetComponent<KnockDownComponent>();
            if (knockdown != null)
            {
                knockdown.Reset();
            }

            // Clear any residual buffs and debuffs.
            BuffDebuffComponent[] buffs = gameObject.GetComponents<BuffDebuffComponent>();
            foreach (var buff in buffs)
            {
                // DestroyImmediate removes the buffs within this call, so anything that checks
                // them later in the same frame already sees them gone.
                DestroyImmediate(buff);
            }

            // Unregister as target.
            MonsterTeamComponent.Current.UnTarget(gameObject);
        }
        public void Suspend()
        {
            BreakOff();
            // Unlike Inactivate, this leaves the GameObject active and adds its reward at the
            // current difficulty.
            RewardsComponent.AddMonsterReward(m_ClonedMonsterInfo, LevelSystem.Instance.IntDifficulty);
        }
                

        public void Inactivate()
        {
            BreakOff();
            if (m_UIContainer != null)
            {
                m_UIContainer.SetActive(false);
            }
            gameObject.SetActive(false);
            // The kill is recorded after the object has been deactivated.
            MonsterTeamComponent.Current.RecordMonsterGetsKilled(gameObject);
        }

        public void ReActivate()
        {
            gameObject.SetActive(true);
            // Set to true so that a revived monster reports no drop through HasDrop.
            Dropped = true;
            BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
            if (null != boxCollider)
            {
                boxCollider.enabled = true;
            }

            if (m_UIContainer != null)
            {
                m_UIContainer.SetActive(true);
            }

            if (null != m_HPComponent)
            {
                // Revival always restores full HP and an empty ATB bar, whatever isRenew mode the
                // last rebuild used.
                m_HPComponent.SetRatio(1.0f);
            }

            if (null != m_ATBComponent)
            {
                m_ATBComponent.Value = 0.0f;
            }

            // Perform the fade-in animation.
            PlayMakerFSM[] playMakerFSMs = gameObject.GetComponents<PlayMakerFSM>();
            if (playMakerFSMs != null)
            {
                for (int i = 0; i < playMakerFSMs.Length; i++)
                {
                    // Only FSMs whose name is exactly "PlayAnimation" receive the FadeIn event;
                    // other FSMs on the object are left alone.
                    if (playMakerFSMs[i].FsmName.Equals("PlayAnimation"))
                    {
                        playMakerFSMs[i].SendEvent("FadeIn");
                    }
                }
            }
            //Recover the monster child skin display.
            ChildComponent child=base.GetComponent<ChildComponent>();
            if(null!=child)
            {
                child.ChangeMasterSkin();
            } 
        }

        #endregion public function

        #region Interactions
        public void OnMouseUp()
        {
            // Called by Unity when a mouse press is released over this object's collider; the team
            // component decides what becomes the target.
            MonsterTeamComponent.Current.SetTarget(gameObject);
        }

        public bool MarkAsTarget(bool isTarget, bool isForcedTarget = false)
        {
            if (m_TargetMark != null)
            {
                SpineTargetPointComponent targetPointComp = GetComponentInChildren<SpineTargetPointComponent>();
                if (null != targetPointComp)
                {
                    // The mark is placed at the Spine target point when a
                    // SpineTargetPointComponent exists, and otherwise at the point PlaySkillEffect
                    // computes. Either point is converted into the local space of the mark's
                    // parent.
                    m_TargetMark.transform.localPosition = m_TargetMark.transform.parent.InverseTransformPoint(targetPointComp.WorldTargetPoint);
                }
                else
                {
                    m_TargetMark.transform.localPosition = m_TargetMark.transform.parent.InverseTransformPoint(PlaySkillEffect.GetTargetPoint(gameObject));
                }

                if (isForcedTarget)
                {
                    m_TargetMark.SetActive(true);
                }
                else
                {
                    // A normal selection toggles the mark, so selecting the same monster twice
                    // hides it. A forced target always shows the mark, and isTarget false always
                    // hides it.
                    if (isTarget)
                    {
                        m_TargetMark.SetActive(!m_TargetMark.activeSelf);
                    }
                    else
                    {
                        m_TargetMark.SetActive(false);
                    }
                }
                // Tells the caller whether the monster is now marked; it is false when there is no
                // mark object.
                return m_TargetMark.activeSelf;
            }
            return false;
        }

        public void ChangeSkin(string skinName)
        {
            StartCoroutine(SetSkin(skinName));
        }

        IEnumerator SetSkin(string skinName)
        {          
            SkeletonAnimation animation = gameObject.GetComponentInChildren<SkeletonAnimation>();               
            // The skeleton may be created after this call, so the coroutine polls at the end of
            // each frame until one appears. If none ever appears, it keeps polling.
            while (null == animation)
            {
                yield return new WaitForEndOfFrame();
                animation = gameObject.GetComponentInChildren<SkeletonAnimation>();
            }
            animation.skeleton.SetSkin(skinName);
        }
        #endregion Interactions

        #region Play AttackSkill statistics
        private void OnHurt(float damage)
        {
            // Only positive amounts show text; zero or negative values are ignored.
            if (damage > 0.0f)
            {
                PlayHPChangedText(true, damage);
            }
        }

        private void OnHeal(float amount)
        {
            if (amount > 0.0f)
            {
                PlayHPChangedText(false, amount);
            }
        }

        private void PlayHPChangedText(bool isHurt, float amount)
        {
            // draw the damage text
            GameObject damageTextObject = BattleEffectManager.Instance.SpawnEffectByName("DamageText");
            if (damageTextObject != null)
            {
                damageTextObject.SetActive(true);
				UnityEngine.UI.Text damageTextComp = damageTextObject.GetComponent<UnityEngine.UI.Text>();
                if (damageTextComp != null)
                {
                    // The amount is rounded up. For example, 12.2 damage shows as "-13" and adds
                    // 13 to TotalDamageAmount; healing never adds to that total.
                    int v = Mathf.CeilToInt(amount);
                    damageTextComp.text = (isHurt ? "-" : "+") + v.ToString();
                    if (isHurt)
                    {
                        damageTextComp.color = Color.red;

                        // collect damage statistics
                        LevelSystem.Instance.TotalDamageAmount += (uint)v;
                    }
                    else
                    {
                        damageTextComp.color = Color.green;
                    }

					damageTextComp.color = isHurt ? Color.red : Color.green;
                }
                
                // The text is placed at the position of the UI group.
                damageTextObject.transform.position = m_UIGroup.transform.position;
            }
        }
        #endregion Play AttackSkill statistics

        #region MonsterDrop Functions
        public void SpawnDropItem()
        {
            // HasDrop already includes Dropped, so a monster marked Dropped spawns nothing here.
            if (HasDrop)
            {
                GameObject panel = GameObject.Find("MonsterCanvas/DropPanel");
                GameObject itemObj = (GameObject)GameObject.Instantiate(m_DropTemplate);

                MonsterDropComponent dropItem = itemObj.GetComponent<MonsterDropComponent>();
                if (null != dropItem)
                {
                    // DropGold is set before DropID, and each setter on MonsterDropComponent
                    // starts its own effect. The chest sound plays only when the item id is
                    // positive.
                    dropItem.DropGold = m_ClonedMonsterInfo.GetDropGold(LevelSystem.Instance.IntDifficulty);
                    dropItem.DropID = (int)m_ClonedMonsterInfo.GetDropID(LevelSystem.Instance.IntDifficulty);
                    if (dropItem.DropID > 0)
                    {
                        AudioManager.Instance.PlaySound(AudioManager.EventType.ChestDropped);
                    }
                }

                itemObj.transform.SetParent(panel.transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.position = m_UIGroup.transform.position;
                itemObj.transform.localEulerAngles = Vector3.zero;
            }
        }
        #endregion
    }	
}
