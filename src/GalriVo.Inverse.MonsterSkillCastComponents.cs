/*
 * Skill-cast components, each overriding the same hooks: parse parameters, choose a target, set
 * PlayMaker FSM flags for the visual effect, then apply damage, a buff or a gem change in
 * CastSkill. The hero component reads parameter indices 0 to 2 and only sets FSM flags. Each
 * monster component reads its own values from index 2 onward into fields in ParseSkillParameters.
 * CastSkill later reads those fields, so if the parser was null they keep their defaults of zero
 * or false. The "All" subclasses override only SetTarget, clearing the target and choosing
 * TargetType.Monsters, and inherit parsing and casting unchanged.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using HutongGames.PlayMaker;
	
	
    /// <summary>
    /// Reads the hero caster and skill type and sets FSM flags. Its ParseSkillParameters,
    /// SetTarget, CastSkill and PostCast are empty, so it applies no damage or buff of its own.
    /// </summary>
    public class HeroSkillCastComponent : BaseSkillCastComponent
	{
		
		/// <summary>
		/// Bound to the FSM's "IsAbility" bool in Initialize. It stays null when there is no FSM,
		/// and SetEffectVariables then skips it.
		/// </summary>
		protected FsmBool m_FsmIsAbility;
		
		protected FsmBool m_FsmIsApplyToAllMonsters;
		
		protected FsmBool m_FsmIsGetNextSkill;
		
		/// <summary>
		/// Found on the caster in ParseBasicParameters. It stays null when no caster was resolved.
		/// </summary>
		protected HeroComponent m_HeroComponent;
		
		public HeroSkillCastComponent()
		{
		}
		
		public override void Initialize()
		{
			base.Initialize();
			// Assigned after base.Initialize, so 0.3 replaces any effect wait the base call set.
			m_EffectWait = 0.3f;
			if ((m_PlayMakerFSM != null))
			{
				// Variables are looked up by name, so the FSM's variable names must match these
				// strings.
				m_FsmIsAbility = m_PlayMakerFSM.FsmVariables.GetFsmBool("IsAbility");
				m_FsmIsApplyToAllMonsters = m_PlayMakerFSM.FsmVariables.GetFsmBool("IsApplyToAllMonsters");
			}
		}
		
		public override void ParseBasicParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Parameter layout: index 0 is the skill prefab name, index 1 picks the hero
				// caster, and index 2 is the skill type as an int cast to the enum.
				m_SkillPrefabName = m_ParameterParser.GetString(0);
				m_Caster = m_ParameterParser.GetHeroByIndex(1);
				m_SkillType = ((BaseSkillCastComponent.SkillType)(m_ParameterParser.GetInt(2)));
			}
			// The caster can still be null here if the parser was missing or index 1 resolved
			// nothing.
			if ((m_Caster != null))
			{
				m_HeroComponent = m_Caster.GetComponent<HeroComponent>();
			}
		}
		
		public override void ParseSkillParameters()
		{
		}
		
		public override void SetTarget()
		{
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsAbility != null))
			{
				// Only HeroActive and HeroAbility change the flag; any other skill type leaves its
				// earlier value in place.
				switch (m_SkillType)
				{
					case BaseSkillCastComponent.SkillType.HeroActive:
						m_FsmIsAbility.Value = false;
						break;
					case BaseSkillCastComponent.SkillType.HeroAbility:
						m_FsmIsAbility.Value = true;
						break;
				}
			}
			if ((m_FsmIsApplyToAllMonsters != null))
			{
				// True only when the target type is Monsters. This component's own SetTarget never
				// sets that type, so the value comes from elsewhere.
				m_FsmIsApplyToAllMonsters.Value = (m_TargetTypeObject == BaseSkillCastComponent.TargetType.Monsters);
			}
			// Returns true, while every monster component in this file returns false from this
			// method.
			return true;
		}
		
		public override void CastSkill(GameObject target)
		{
		}
		
		public override void PostCast()
		{
		}
	}
	
	/// <summary>
	/// Same ATB buff as the parent, but with no single target and the Monsters target type.
	/// </summary>
	public class MSAffectATBAllComponent : MSAffectATBComponent
	{
		
		public MSAffectATBAllComponent()
		{
		}
		
		public override void SetTarget()
		{
			m_Target = null;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monsters;
		}
	}
	
	/// <summary>
	/// Buffs the casting monster's ATB rate for a limited time.
	/// </summary>
	public class MSAffectATBComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		protected float m_AffectTime;
		
		public MSAffectATBComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Index 2 is the rate factor and index 3 the buff duration.
				m_Factor = m_ParameterParser.GetFloat(2);
				m_AffectTime = m_ParameterParser.GetFloat(3);
			}
		}
		
		public override void SetTarget()
		{
			// Self-buff: the caster is its own target.
			m_Target = m_Caster;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monster;
		}
		
		public override bool SetEffectVariables()
		{
			// All three presentation flags are turned off for this self-buff.
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = false;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_Caster != null) 
						&& (target != null)))
			{
				// Passes the duration with a count of 1. The `as` cast gives null if the returned
				// buff is of another type, and the rate is then left unset.
				ATBTimeBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "ATBTimeBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as ATBTimeBuffComponent);
				if ((comp != null))
				{
					comp.ATBRate = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Puts a GCD buff with a duration on the hero team.
	/// </summary>
	public class MSAffectCDComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		protected float m_AffectTime;
		
		public MSAffectCDComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_Factor = m_ParameterParser.GetFloat(2);
				m_AffectTime = m_ParameterParser.GetFloat(3);
			}
		}
		
		public override void SetTarget()
		{
			// With no current hero team, m_Target keeps whatever value it held before, while the
			// target type still becomes HeroTeam.
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			// Of the three flags, only the bezier path flag is turned on.
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			// Checks m_MonsterComponent rather than m_Caster, although m_Caster is what gets
			// passed to ApplyBuff.
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				HeroGCDBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "HeroGCDBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as HeroGCDBuffComponent);
				if ((comp != null))
				{
					comp.GCDTimes = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Puts a gem-cooldown buff with a duration on the hero team; the flow matches
	/// MSAffectCDComponent.
	/// </summary>
	public class MSAffectGemCDComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		protected float m_AffectTime;
		
		public MSAffectGemCDComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_Factor = m_ParameterParser.GetFloat(2);
				m_AffectTime = m_ParameterParser.GetFloat(3);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				// The factor goes into GemCDTimes after the buff exists; the buff's behaviour is
				// defined by its own class.
				GemCDBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "GemCDBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as GemCDBuffComponent);
				if ((comp != null))
				{
					comp.GemCDTimes = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Attack whose power scales with the hero team's total HP instead of the monster's power.
	/// </summary>
	public class MSAttackByHeroHPRatioComponent : MSAttackComponent
	{
		
		public MSAttackByHeroHPRatioComponent()
		{
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& ((target != null) 
						&& (HeroTeamComponent.Current != null))))
			{
				// ApplyDamage is used through static members, so resetting first keeps values from
				// an earlier cast out of this one.
				ApplyDamage.ResetParameters();
				// For example, a TotalHP of 2000 with a factor of 0.1 gives a power of 200.
				// PowerTimes is not set, so it keeps whatever ResetParameters leaves.
				ApplyDamage.Power = (HeroTeamComponent.Current.TotalHP * m_Factor);
				ApplyDamage.CriticalTimes = m_MonsterComponent.Critical;
				ApplyDamage.Apply(m_Caster, target, 0, true);
			}
		}
	}
	
	/// <summary>
	/// Base attack: deals damage to the hero team from the monster's power point and a multiplier;
	/// subclasses change only CastSkill.
	/// </summary>
	public class MSAttackComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		public MSAttackComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_Factor = m_ParameterParser.GetFloat(2);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			// All three presentation flags are on for a direct attack.
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = true;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = true;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				ApplyDamage.ResetParameters();
				// Power and multiplier are passed separately. How ApplyDamage combines them is
				// decided inside ApplyDamage.
				ApplyDamage.Power = m_MonsterComponent.PowerPoint;
				ApplyDamage.PowerTimes = m_Factor;
				ApplyDamage.CriticalTimes = m_MonsterComponent.Critical;
				ApplyDamage.Apply(m_Caster, target, 0, true);
			}
		}
	}
	
	/// <summary>
	/// Damage over time on the hero team that also carries a heal multiplier and the caster's
	/// identity.
	/// </summary>
	public class MSBloodthirstDamageOverTimeComponent : MonsterSkillCastComponent
	{
		
		protected float m_TriggerInterval;
		
		protected float m_Factor;
		
		protected int m_TriggerCount;
		
		protected float m_HealTimes;
		
		public MSBloodthirstDamageOverTimeComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Index 2 is the trigger interval, 3 the power multiplier, 4 the trigger count and
				// 5 the heal multiplier.
				m_TriggerInterval = m_ParameterParser.GetFloat(2);
				m_Factor = m_ParameterParser.GetFloat(3);
				m_TriggerCount = m_ParameterParser.GetInt(4);
				m_HealTimes = m_ParameterParser.GetFloat(5);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				// Passes the interval and trigger count where the timed buffs pass a duration and
				// 1.
				DamageOverTimeAndHealCasterBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DamageOverTimeAndHealCasterBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as DamageOverTimeAndHealCasterBuffComponent);
				if ((comp != null))
				{
					comp.Power = m_MonsterComponent.PowerPoint;
					comp.PowerTimes = m_Factor;
					comp.HealTimes = m_HealTimes;
					// Records the caster's index in the current monster team. When a
					// "CurrentLevel" object with a LevelComponent exists, it also records the
					// current wave index; otherwise WaveIndex is left as the buff had it.
					if ((m_Caster != null))
					{
						comp.MonsterIndex = MonsterTeamComponent.Current.GetMonsterIndex(m_Caster.gameObject);
						GameObject levelObj = GameObject.Find("CurrentLevel");
						if ((levelObj != null))
						{
							LevelComponent level = levelObj.GetComponent<LevelComponent>();
							if ((level != null))
							{
								comp.WaveIndex = level.CurrentWaveIndex;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Burning buff on the hero team whose damage comes from team HP, plus an extra ratio and a
	/// skill-match count.
	/// </summary>
	public class MSBurningWheelComponent : MonsterSkillCastComponent
	{
		
		protected float m_TriggerInterval;
		
		protected float m_Factor;
		
		protected int m_TriggerCount;
		
		protected float m_ExtraDamageRatio;
		
		protected int m_SkillMatchCount;
		
		public MSBurningWheelComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Indices 2 to 6 hold the interval, factor, trigger count, extra damage ratio and
				// skill-match count.
				m_TriggerInterval = m_ParameterParser.GetFloat(2);
				m_Factor = m_ParameterParser.GetFloat(3);
				m_TriggerCount = m_ParameterParser.GetInt(4);
				m_ExtraDamageRatio = m_ParameterParser.GetFloat(5);
				m_SkillMatchCount = m_ParameterParser.GetInt(6);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			// Unlike most casts here it does not require m_MonsterComponent, because the damage
			// uses only team HP.
			if (((target != null) 
						&& (HeroTeamComponent.Current != null)))
			{
				WheelBurningBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "WheelBurningBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as WheelBurningBuffComponent);
				if ((comp != null))
				{
					// Fixed at cast time: for example, TotalHP 3000 × 0.05 gives 150 per
					// application, and later HP changes do not update it.
					comp.DamageAmount = (HeroTeamComponent.Current.TotalHP * m_Factor);
					comp.ExtraDamageRatio = m_ExtraDamageRatio;
					comp.TotalSkillMatchCount = m_SkillMatchCount;
				}
			}
		}
	}
	
	/// <summary>
	/// Converts gems of one type into another in the gem pool.
	/// </summary>
	public class MSConvertGemFromAToBComponent : MonsterSkillCastComponent
	{
		
		protected int m_GemTypeA;
		
		protected int m_GemTypeB;
		
		public MSConvertGemFromAToBComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Gem types are read as plain ints and passed to ConvertAToB without any range
				// check.
				m_GemTypeA = m_ParameterParser.GetInt(2);
				m_GemTypeB = m_ParameterParser.GetInt(3);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			// Ignores the target argument and acts only on the current gem pool; with no pool,
			// nothing happens.
			if ((GemPoolComponent.Current != null))
			{
				GemPoolComponent.Current.ConvertAToB(m_GemTypeA, m_GemTypeB);
			}
		}
	}
	
	/// <summary>
	/// Same damage buff as the parent, but with no single target and the Monsters target type.
	/// </summary>
	public class MSDamageDownAllComponent : MSDamageDownComponent
	{
		
		public MSDamageDownAllComponent()
		{
		}
		
		public override void SetTarget()
		{
			m_Target = null;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monsters;
		}
	}
	
	/// <summary>
	/// Damage buff with a duration on the casting monster.
	/// </summary>
	public class MSDamageDownComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		protected float m_AffectTime;
		
		public MSDamageDownComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_Factor = m_ParameterParser.GetFloat(2);
				m_AffectTime = m_ParameterParser.GetFloat(3);
			}
		}
		
		public override void SetTarget()
		{
			m_Target = m_Caster;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monster;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = false;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_Caster != null) 
						&& (target != null)))
			{
				// The factor is written into DamageTimes only after the buff is returned as a
				// DamageBuffComponent.
				DamageBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DamageBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as DamageBuffComponent);
				if ((comp != null))
				{
					comp.DamageTimes = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Damage over time with a flat power equal to the factor and no multiplier.
	/// </summary>
	public class MSDamageOverTimeByAmountComponent : MSDamageOverTimeComponent
	{
		
		public MSDamageOverTimeByAmountComponent()
		{
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				DamageOverTimeBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DamageOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as DamageOverTimeBuffComponent);
				if ((comp != null))
				{
					// Only Power is set; PowerTimes keeps the buff's own value.
					comp.Power = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Damage over time whose power is the team's total HP times the factor.
	/// </summary>
	public class MSDamageOverTimeByHPRatioComponent : MSDamageOverTimeComponent
	{
		
		public MSDamageOverTimeByHPRatioComponent()
		{
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				DamageOverTimeBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DamageOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as DamageOverTimeBuffComponent);
				// If there is no current hero team, the buff is still applied but its Power is
				// never set.
				if (((comp != null) 
							&& (HeroTeamComponent.Current != null)))
				{
					comp.Power = (HeroTeamComponent.Current.TotalHP * m_Factor);
				}
			}
		}
	}
	
	/// <summary>
	/// Base damage over time on the hero team, using the monster's power point and a multiplier;
	/// subclasses replace only CastSkill.
	/// </summary>
	public class MSDamageOverTimeComponent : MonsterSkillCastComponent
	{
		
		protected float m_TriggerInterval;
		
		protected float m_Factor;
		
		protected int m_TriggerCount;
		
		public MSDamageOverTimeComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Index 2 is the trigger interval, 3 the factor and 4 the trigger count.
				m_TriggerInterval = m_ParameterParser.GetFloat(2);
				m_Factor = m_ParameterParser.GetFloat(3);
				m_TriggerCount = m_ParameterParser.GetInt(4);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				DamageOverTimeBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DamageOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as DamageOverTimeBuffComponent);
				if ((comp != null))
				{
					comp.Power = m_MonsterComponent.PowerPoint;
					comp.PowerTimes = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Same immunity buff as the parent, but with no single target and the Monsters target type.
	/// </summary>
	public class MSDebuffImmuneAllComponent : MSDebuffImmuneComponent
	{
		
		public MSDebuffImmuneAllComponent()
		{
		}
		
		public override void SetTarget()
		{
			m_Target = null;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monsters;
		}
	}
	
	/// <summary>
	/// Gives the caster a debuff-immunity buff for a time read from index 2.
	/// </summary>
	public class MSDebuffImmuneComponent : MonsterSkillCastComponent
	{
		
		protected float m_AffectTime;
		
		public MSDebuffImmuneComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_AffectTime = m_ParameterParser.GetFloat(2);
			}
		}
		
		public override void SetTarget()
		{
			m_Target = m_Caster;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monster;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = false;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_Caster != null) 
						&& (target != null)))
			{
				// The returned buff is not used, since immunity needs no extra fields.
				ApplyBuff.Apply(m_Caster, target, "DebuffImmuneBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType);
			}
		}
	}
	
	/// <summary>
	/// Attack whose multiplier grows with the caster's buff or debuff count and is capped, after
	/// which the caster's buffs or debuffs are removed.
	/// </summary>
	public class MSDebuffTransformComponent : MonsterSkillCastComponent
	{
		
		protected float m_PowerTimes;
		
		protected float m_BuffDebuffTimes;
		
		protected float m_MaxTimes;
		
		protected bool m_IsBuff;
		
		public MSDebuffTransformComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Index 2 is the base multiplier, 3 the per-count multiplier, 4 the cap and 5
				// whether buffs (true) or debuffs are counted.
				m_PowerTimes = m_ParameterParser.GetFloat(2);
				m_BuffDebuffTimes = m_ParameterParser.GetFloat(3);
				m_MaxTimes = m_ParameterParser.GetFloat(4);
				m_IsBuff = m_ParameterParser.GetBool(5);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = true;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = true;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				// Counts only the kind chosen by m_IsBuff on the caster, not on the target.
				int buffCount = GetBuffCount.Apply(m_Caster, m_IsBuff);
				// For example, 0.5 per count × 3 + 1.0 base gives 2.5; with a cap of 2 the result
				// clamps to 2. It never goes below 0.
				float times = Mathf.Clamp(((m_BuffDebuffTimes * buffCount) 
								+ m_PowerTimes), 0, m_MaxTimes);
				ApplyDamage.ResetParameters();
				ApplyDamage.Power = m_MonsterComponent.PowerPoint;
				ApplyDamage.PowerTimes = times;
				ApplyDamage.CriticalTimes = m_MonsterComponent.Critical;
				ApplyDamage.Apply(m_Caster, target, 0, true);
				// Runs after the damage, so the count used above is taken before this removal.
				RemoveBuff.Apply(m_Caster, string.Empty, true, 1, m_IsBuff);
			}
		}
	}
	
	/// <summary>
	/// Same defence buff as the parent, but with no single target and the Monsters target type.
	/// </summary>
	public class MSDefenceUpAllComponent : MSDefenceUpComponent
	{
		
		public MSDefenceUpAllComponent()
		{
		}
		
		public override void SetTarget()
		{
			m_Target = null;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monsters;
		}
	}
	
	/// <summary>
	/// Defence buff with a duration on the casting monster.
	/// </summary>
	public class MSDefenceUpComponent : MonsterSkillCastComponent
	{
		
		protected float m_Factor;
		
		protected float m_AffectTime;
		
		public MSDefenceUpComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				m_Factor = m_ParameterParser.GetFloat(2);
				m_AffectTime = m_ParameterParser.GetFloat(3);
			}
		}
		
		public override void SetTarget()
		{
			m_Target = m_Caster;
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.Monster;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = false;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_Caster != null) 
						&& (target != null)))
			{
				DefenceBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "DefenceBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as DefenceBuffComponent);
				if ((comp != null))
				{
					// The factor becomes DefenceTimes only after the buff is confirmed as a
					// DefenceBuffComponent.
					comp.DefenceTimes = m_Factor;
				}
			}
		}
	}
	
	/// <summary>
	/// Deals damage using the factor itself as power. It sets no multiplier or critical value, so
	/// both stay as reset.
	/// </summary>
	public class MSDirectAttackComponent : MSAttackComponent
	{
		
		public MSDirectAttackComponent()
		{
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((m_MonsterComponent != null) 
						&& (target != null)))
			{
				ApplyDamage.ResetParameters();
				ApplyDamage.Power = m_Factor;
				ApplyDamage.Apply(m_Caster, target, 0, true);
			}
		}
	}
	
	/// <summary>
	/// Freezes the board on the hero team; the buff carries a frozen damage ratio, a click count
	/// and an ice-breaking damage ratio.
	/// </summary>
	public class MSFrozenBoardComponent : MonsterSkillCastComponent
	{
		
		protected float m_AffectTime;
		
		protected float m_FrozenPowerTimes;
		
		protected int m_ClickCount;
		
		protected float m_IceBreakingPowerTimes;
		
		public MSFrozenBoardComponent()
		{
		}
		
		public override void ParseSkillParameters()
		{
			if ((m_ParameterParser != null))
			{
				// Index 2 is the duration, 3 the frozen ratio, 4 the click count and 5 the
				// ice-breaking ratio.
				m_AffectTime = m_ParameterParser.GetFloat(2);
				m_FrozenPowerTimes = m_ParameterParser.GetFloat(3);
				m_ClickCount = m_ParameterParser.GetInt(4);
				m_IceBreakingPowerTimes = m_ParameterParser.GetFloat(5);
			}
		}
		
		public override void SetTarget()
		{
			if ((HeroTeamComponent.Current != null))
			{
				m_Target = HeroTeamComponent.Current.gameObject;
			}
			m_TargetTypeObject = BaseSkillCastComponent.TargetType.HeroTeam;
		}
		
		public override bool SetEffectVariables()
		{
			base.SetEffectVariables();
			if ((m_FsmIsPlayCameraEffect != null))
			{
				m_FsmIsPlayCameraEffect.Value = false;
			}
			if ((m_FsmIsPlayScreenEffect != null))
			{
				m_FsmIsPlayScreenEffect.Value = false;
			}
			if ((m_FsmIsPlayBezierPath != null))
			{
				m_FsmIsPlayBezierPath.Value = true;
			}
			return false;
		}
		
		public override void CastSkill(GameObject target)
		{
			if (((target != null) 
						&& ((HeroTeamComponent.Current != null) 
						&& (m_MonsterComponent != null))))
			{
				// Applied once for the duration. The monster's power point and the three parsed
				// values are copied onto the buff only when it comes back as a
				// BoardFrozenBuffComponent.
				BoardFrozenBuffComponent comp = (ApplyBuff.Apply(m_Caster, target, "BoardFrozenBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as BoardFrozenBuffComponent);
				if ((comp != null))
				{
					comp.Power = m_MonsterComponent.PowerPoint;
					comp.FrozenDamageRatio = m_FrozenPowerTimes;
					comp.ClickCount = m_ClickCount;
					comp.IceBreakingDamageRatio = m_IceBreakingPowerTimes;
				}
			}
		}
	}
}
