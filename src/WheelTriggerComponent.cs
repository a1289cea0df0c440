/*
 * Drives a hero's cooldown wheel. Each frame, Update advances a timer by the hero ATB delta,
 * scaled by the team's "HeroGCDBuff" effects. It colours the bar ready or charging and updates the
 * indicator. Once the timer reaches the cooldown, it sends OnWheelTriggered to the target object.
 * ApplyCDTime, ResetGame, ResetTimer, SetRatio and the ATBRatio setter move the timer, and some of
 * them push it to the indicator straight away.
 */
using UnityEngine;
using GalriVo.Inverse.Utility.Tools;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class WheelTriggerComponent : IndicatorPropertyComponent
	{
		private float m_CurrentTime = 0;
		
		[SerializeField]
		private float m_CDTime = MIN_CD_TIME;
		/// <summary>
		/// Lower bound for the cooldown in ApplyCDTime and the divisor for Update's speed cap.
		/// </summary>
		protected static float MIN_CD_TIME = 1;
		private readonly float m_BasedAnimationTime = 2.25f;
		
		[SerializeField]
		private GameObject m_TargetObject;
		
		[SerializeField]
		private GameObject m_HeroTeam;
		
		[SerializeField]
		protected Image m_CDBarImage;
		[SerializeField]
		protected Color m_CDBarColor = new Color(0, 0.5f, 1);
		[SerializeField]
		protected Color m_CDBarReadyColor = new Color(0, 1, 0.5f);
		
		public float CDTimeRatio
		{
			// Cooldown as a multiple of the base animation length, so 4.5 gives 2.
			get { return m_CDTime / m_BasedAnimationTime; }
		}
		
		public float CDTime
		{
			get { return m_CDTime; }
		}
		
		public float ATBRatio
		{
			set { 
				float valueClamped = Mathf.Clamp(value, 0, 1);
				// The input is clamped to 0 to 1. A ratio of 0.5 with a 4-second cooldown sets the
				// timer to 2. Unlike SetRatio, the indicator is not updated here.
				m_CurrentTime = valueClamped * m_CDTime; 
			}
			get { return m_CurrentTime / m_CDTime; }
		}
		
		// Use this for initialization
		void Start ()
		{
			Initialize (0, 0, m_CDTime);
		}
		
		public void ApplyCDTime(float newValue)
		{
			m_CDTime = newValue;
			// Only the lower bound applies. A value of 0.3 becomes 1, and larger values pass
			// unchanged.
			m_CDTime = Mathf.Clamp(m_CDTime, MIN_CD_TIME, m_CDTime);
			Initialize(0, 0, m_CDTime);
		}
		
		// Update is called once per frame
		void Update ()
		{
			float multiplyValue = 1f; // 回轉速度乘數
			
			//根據角色條件改變回轉速度 ex: 角色欠擊, 回轉減速
			float delta = GamePlaySettings.Instance.GetHeroATBDeltaTime();
			
			if (null != m_HeroTeam)
			{
				BuffDebuffComponent[] buffs = m_HeroTeam.GetComponents<BuffDebuffComponent>();
				if (null != buffs)
				{
					for (int i = 0; i < buffs.Length;i++ )
					{
						// Each buff multiplies or replaces the running multiplier in turn, so the
						// order of the components can matter.
						multiplyValue = buffs[i].ApplyEffect(multiplyValue, "HeroGCDBuff");
					}
				}
			}
			
			// Caps the speed so a full cycle never takes less than MIN_CD_TIME of delta time. For
			// example, a 3-second cooldown allows a multiplier of at most 3.
			multiplyValue = Mathf.Min(multiplyValue, CDTime / MIN_CD_TIME); // 最多旋轉速度不用大於 "最快速度" 的速度
			
			m_CurrentTime += delta * multiplyValue;
			// The timer is not reset here. It stays triggerable and sends the message every frame
			// until something such as ResetTimer lowers it.
			if(IsTriggerable())
			{
				if(null != m_CDBarImage)
				{
					m_CDBarImage.color = m_CDBarReadyColor;
				}
				GetTriggered();
			}
			else
			{
				if(null != m_CDBarImage)
				{
					m_CDBarImage.color = m_CDBarColor;
				}
			}
			ProcessSetValue(m_CurrentTime);
			UpdateIndicator();
		}
		
		public bool IsTriggerable()
		{
			return m_CurrentTime >= m_CDTime;
		}
		
		public void ResetGame()
		{
			// Sets the timer to full, so the next Update fires the trigger.
			m_CurrentTime = m_CDTime;
			ProcessSetValue(m_CurrentTime);
		}
		
		public void ResetTimer()
		{
			m_CurrentTime = 0;
			ProcessSetValue(m_CurrentTime);
		}
		
		public void SetRatio(float ratio)
		{
			m_CurrentTime = ratio * m_CDTime;
			ProcessSetValue(m_CurrentTime);
		}

		private void GetTriggered()
		{
			if (null != m_TargetObject)
			{
				// Sends the message only while wheel rotation or ability use is enabled. Otherwise
				// the wheel stays full and silent.
				if(GamePlaySettings.Instance.IsWheelRotationEnabled || GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition)
					m_TargetObject.SendMessage("OnWheelTriggered", true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
