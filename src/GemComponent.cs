/*
 * Represents one gem slot with an original type, a currently assigned type that conversions can
 * change, and a recharge countdown that starts when the gem is used. The pool owner advances the
 * countdown by calling UpdateTime. Update only mirrors progress onto the indicator bar and starts
 * a pending zoom animation. Conversions set the assigned type at once but reload the images only
 * when OnCompleteInZoom runs the queued delegate. The wheel and hero-team objects are looked up in
 * Awake and shared by all instances through static fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/GamePlay/GemComponent")]
    public class GemComponent : MonoBehaviour
    {
		public delegate void CompleteEventInZoomAnimation();
		/// <summary>
		/// ConvertToA adds to this event and OnCompleteInZoom invokes it, then drops every
		/// subscription.
		/// </summary>
		public event CompleteEventInZoomAnimation CompleteEventInZoomAnimationDeletage;

		public enum GemType
		{
			GEM_TYPE_ATTACK = 0,
			GEM_TYPE_DEFENCE,
			GEM_TYPE_SKILL,
			GEM_TYPE_WILD,
			/// <summary>
			/// Not a gem type: the image setters use it as the minimum entry count of the config
			/// gem list, which is then indexed directly by the other values.
			/// </summary>
			GEM_TYPE_COUNT,
		}

		[SerializeField]
		protected Image m_GemMaskImage;

		[SerializeField]
		protected Image m_DarkerGemImage;

		[SerializeField]
		protected IndicatorBarComponent m_IndicatorBarComponent;

		/// <summary>
		/// Radius used by the Order setter; being public and static, a change affects every gem
		/// positioned afterwards.
		/// </summary>
		public static float OffSET_SCALE_SIZE = 112.5f;

		public static float SCALE_SIZE = 1.0f;

		/// <summary>
		/// Base recharge time; together with MIN_RECOVERY_TIME it also caps the speed multiplier in
		/// UpdateTime at 6 / 2 = 3.
		/// </summary>
		private static float RECOVERY_TIME = 6.0f;

		private static float MIN_RECOVERY_TIME = 2.0f;
		
		/// <summary>
		/// Shared by all gems; the null checks in Awake use Unity's overloaded comparison, so a
		/// destroyed object counts as null and is searched for again.
		/// </summary>
		private static GameObject m_GameWheel = null;
		
		private static GameObject m_HeroTeam = null;
		
		protected GemType m_GemType = GemType.GEM_TYPE_ATTACK;
		
		/// <summary>
		/// The type the gem counts as for matching, images and effect colour; after a conversion it
		/// differs from m_GemType until the gem is used or reset.
		/// </summary>
		protected GemType m_AssignedGemType = GemType.GEM_TYPE_ATTACK;
		
		public bool IsTriggerZoomAnimation = false;

		public int TotalGem = 0;
		
		protected int m_Order = 0;
		
		protected bool m_IsUsed = false;

		protected float m_ExtraTimeRate = 0.0f;

		/// <summary>
		/// Angles in multiples of pi, indexed by Order; orders past the end fall back to 0.
		/// </summary>
		private float[] m_Degree = new float[]{ 0.09166667f, 1.9083333f, 0.5138889f, 0.35277778f, 1.6333333f, 1.4833333f };

		public float RechargeTimeLeft = 0.0f;

		public bool IsInGemPool = false;

		public bool IsUpdatingTime = false;

		public float FinalRecoveryTime
		{
			get 
			{
				// Example: an extra rate of 3 gives 9 seconds, while -5 would give 1 and is raised
				// to the 2 second floor.
				return Mathf.Max(RECOVERY_TIME + m_ExtraTimeRate, MIN_RECOVERY_TIME);
			}
		}

		public float ImageWidth
		{
			get
			{
				// Returns 0 while no image or sprite is assigned, so callers get a width even
				// before resources load.
				if ((null != m_GemMaskImage) && (null != m_GemMaskImage.sprite))
				{
					return m_GemMaskImage.sprite.rect.width;
				}
				return 0.0f;
			}
		}

		public GemType AssignedGemType
		{
			get 
			{
				return this.m_AssignedGemType;
			}
		}
		
		public GemType OriginalGemType
		{
			get
			{
				return this.m_GemType;
			}
			set
			{
				// Setting the original type also resets the assigned type and reloads images
				// immediately, without the zoom animation that ConvertToA waits for.
				this.m_GemType = value;
				this.m_AssignedGemType = value;
				ReloadResources();
			}
		}

		public int Order
		{
			get
			{
				return m_Order;
			}
			set
			{
				m_Order = value;
				// A total of 0 is raised to 1 here; the positioning below does not read it.
				if (this.TotalGem == 0)
					this.TotalGem = 1;
				// Positioning happens only when an object named GemContainer exists in the scene;
				// otherwise just the order is stored.
				var parent = GameObject.Find("GemContainer");
				if (parent != null)
				{
					float degree = 0.0f;
					// Example: an order of 6 or more uses degree 0, so sin gives 0 and cos gives
					// 1, placing the gem at (0, 112.5).
					if (m_Order < this.m_Degree.Length)
						degree = m_Degree[m_Order];
					// The angle runs from the positive y axis toward the positive x axis, so a
					// value of 0.5 would give (112.5, 0).
					gameObject.transform.localPosition = new Vector3(OffSET_SCALE_SIZE * Mathf.Sin(degree * Mathf.PI), 
					                                                 OffSET_SCALE_SIZE * Mathf.Cos(degree * Mathf.PI), 
					                                                 0.0f);
					gameObject.transform.localScale = new Vector3(SCALE_SIZE, SCALE_SIZE, 1.0f);
				}
			}
		}

		public bool IsUsed
		{
			get 
			{
				return this.m_IsUsed;
			}
			set
			{
				// Any change of use state clears IsUpdatingTime, which lets GemPoolComponent pick
				// the next gem of this type to recharge.
				this.m_IsUsed = value;
				this.IsUpdatingTime = false;
				if (value)
				{
					// Reads FinalRecoveryTime now, so any ApplyExtraTimeRate call must come before
					// setting IsUsed.
					this.RechargeTimeLeft = this.FinalRecoveryTime;

					ApplyGemEffectByName("GemUsed");
					// A converted gem reverts to its original type once used; its images switch
					// back after the zoom completes.
					if (this.AssignedGemType != this.OriginalGemType)
						ConvertToA(this.OriginalGemType);
				}
				else
				{
					ApplyGemEffectByName("GemReady");
				}
				// Requires HeroTeamComponent.Current to be set, because the heroes' masks depend
				// on which gems remain unused.
				HeroTeamComponent.Current.UpdateHeroesMaskImage();
			}
		}

		public bool IsWaiting
		{
			get
			{
				// Exact float comparison: true from the moment of use until the first countdown
				// tick, because the setter copies FinalRecoveryTime into RechargeTimeLeft; a later
				// change of the extra rate also makes it false.
				return (RechargeTimeLeft == FinalRecoveryTime);
			}
		}

		public float ExtraTimeRate
		{
			get
			{
				return this.m_ExtraTimeRate;
			}
		}

        void Awake()
        {
			if (null == m_GameWheel)
			{
				m_GameWheel = GameObject.Find("GameWheel/Wheel");
			}
			if (m_HeroTeam == null)
			{
				m_HeroTeam = GameObject.Find("HeroTeam");
			}
        }

        void Start()
        {
        }

        void Update()
        {
			if (IsInGemPool)
			{
				if (null != m_IndicatorBarComponent)
				{
					// Fills as the recharge proceeds: with 3 seconds left of 6 the bar is at 0.5,
					// and an unused gem with 0 left shows full.
					m_IndicatorBarComponent.SetValue(1.0f - RechargeTimeLeft / FinalRecoveryTime);
				}

				// Only pool gems start their zoom from here; other gems keep the flag set.
				if (IsTriggerZoomAnimation)
					TriggerZoomAnimation();
			}
            else
            {
                if (null != m_IndicatorBarComponent)
                {
                    m_IndicatorBarComponent.SetValue(1.0f);
                }
            }
        }

		public void ApplyExtraTimeRate(float timeRate)
		{
			m_ExtraTimeRate = timeRate;
		}

		public void UpdateGemStatus(GemType assignedGemType, float timeLeft, float extraTimeRate, bool isUsed, int totalGem)
		{
			// Writes fields directly, bypassing the IsUsed setter, so no effect spawns, the
			// countdown is not restarted and hero masks are not refreshed.
			this.m_AssignedGemType = assignedGemType;
			this.RechargeTimeLeft = timeLeft;
			this.m_ExtraTimeRate = extraTimeRate;
			this.m_IsUsed = isUsed;
			this.TotalGem = totalGem;

			ReloadResources();
		}

		public void UpdateTime()
		{
			// The pool calls this each frame for at most one gem per original type; unused or
			// finished gems are left alone.
			if (IsUsed && RechargeTimeLeft > 0.0f)
			{
				IsUpdatingTime = true;
				float recoveryScale = 1.0f;
				float deltaTime = GamePlaySettings.Instance.GetGemCDDeltaTime();
				if (m_HeroTeam != null)
				{
					// Each buff component transforms the multiplier in turn for the GemCDBuff
					// effect, so their effects compound in component order.
					BuffDebuffComponent[] bdComponent = m_HeroTeam.GetComponents<BuffDebuffComponent>();
					if (bdComponent != null)
					{
						for (int i = 0; i < bdComponent.Length; ++i)
							recoveryScale = bdComponent[i].ApplyEffect(recoveryScale, "GemCDBuff");
					}
				}
				// Example: a multiplier of 4 is cut to 3, so a 0.02 second tick takes 0.06 off the
				// countdown.
				recoveryScale = Mathf.Min(recoveryScale, RECOVERY_TIME/MIN_RECOVERY_TIME);
				RechargeTimeLeft -= deltaTime * recoveryScale;
				if (RechargeTimeLeft <= 0.0f)
				{
					// The setter plays the ready effect and clears IsUpdatingTime; the time is
					// then clamped so any overshoot below zero is dropped.
					IsUsed = false;
					RechargeTimeLeft = 0.0f;

					if (null != m_GameWheel)
					{
						// Tells the wheel a gem became ready; DontRequireReceiver keeps the call
						// from logging an error when no handler exists.
						m_GameWheel.SendMessage("OnWheelTriggered", false, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		public void ResetState()
		{
			IsUsed = false;
			// Any value below the 2 second floor of FinalRecoveryTime keeps IsWaiting false after
			// a reset.
			RechargeTimeLeft = 0.001f;
			// Runs the zoom and image reload even when the gem already has its original type.
			ConvertToA(OriginalGemType);
		}
		
		public void ResetGemCD()
		{
			IsUsed = false;
			// Unlike ResetState, keeps the current assigned type.
			RechargeTimeLeft = 0.001f;
		}

		public void TriggerZoomAnimation()
		{
			PlayMakerFSM pf = this.gameObject.GetComponent<PlayMakerFSM>();
			if (null != pf)
			{
				pf.SendEvent("Zoom");
			}

			// Cleared even when no state machine is attached, so each request is sent once.
			IsTriggerZoomAnimation = false;
		}

		public void LoadAssignGemTypeResource()
		{
			ReloadResources();
		}
		
		public void OnCompleteInZoom()
		{
			// Runs every subscription queued since the last call, then drops them all.
			if (CompleteEventInZoomAnimationDeletage != null)
			{
				CompleteEventInZoomAnimationDeletage();
				CompleteEventInZoomAnimationDeletage = null;
			}
		}
		
		public void ConvertToA(GemType gemType)
		{
			IsTriggerZoomAnimation = true;
			m_AssignedGemType = gemType;
			// Subscriptions pile up until OnCompleteInZoom runs; the new type already counts for
			// matching before the images change.
			CompleteEventInZoomAnimationDeletage += LoadAssignGemTypeResource;
		}
		
		public void ReloadResources()
		{
			SetMaskGemImage();
			SetDarkerGemImage();
		}

		public void ApplyGemEffectByName(string effectName)
		{
			if (!string.IsNullOrEmpty(effectName))
			{
				// The spawned effect is parented to the gem and tinted by its assigned type; if
				// nothing is spawned the call does nothing.
				GameObject effect = BattleEffectManager.Instance.SpawnEffectByName(effectName);
				if (effect != null)
				{
					effect.transform.SetParent(gameObject.transform);
					effect.transform.position = gameObject.transform.position;
					SetGemEffectColor(effect);
				}
			}
		}

		protected void SetMaskGemImage()
		{
			if (null != m_GemMaskImage)
			{
				ConfigContent cfg = ContentManager.Instance.GetConfigContent();
				// Needs at least four config entries; otherwise the image is left as it is.
				if (cfg != null && cfg.gemList != null && cfg.gemList.Count >= (int)(GemType.GEM_TYPE_COUNT))
				{
					// Pool gems use gemImageID and are forced fully opaque; other gems use
					// sgemImageID and keep their current alpha.
					if (IsInGemPool)
					{
						string imageName = ContentManager.Instance.GetImageName(cfg.gemList[(int)m_AssignedGemType].gemImageID);
						if (!string.IsNullOrEmpty(imageName))
						{
							ContentResLoadManager.Instance.LoadImage(imageName, m_GemMaskImage, null);

							Color color = m_GemMaskImage.color;
							color.a = 1.0f;
							m_GemMaskImage.color = color;
						}
					}
					else
					{
						string imageName = ContentManager.Instance.GetImageName(cfg.gemList[(int)m_AssignedGemType].sgemImageID);
						if (!string.IsNullOrEmpty(imageName))
						{
							ContentResLoadManager.Instance.LoadImage(imageName, m_GemMaskImage, null);
						}
					}
				}
			}
		}

		protected void SetDarkerGemImage()
		{
			if (null != m_DarkerGemImage)
			{
				ConfigContent cfg = ContentManager.Instance.GetConfigContent();
				if (cfg != null && cfg.gemList != null && cfg.gemList.Count >= (int)(GemType.GEM_TYPE_COUNT))
				{
					// The darker overlay appears only on pool gems; on others it is just disabled.
					if (IsInGemPool)
					{
						m_DarkerGemImage.enabled = true;
						string imageName = ContentManager.Instance.GetImageName(cfg.gemList[(int)m_AssignedGemType].effectImageID);
						if (!string.IsNullOrEmpty(imageName))
						{
							ContentResLoadManager.Instance.LoadImage(imageName, m_DarkerGemImage, null);
							
							Color color = m_DarkerGemImage.color;
							color.a = 1.0f;
							m_DarkerGemImage.color = color;
						}
					}
					else
					{
						m_DarkerGemImage.enabled = false;
					}
				}
			}
		}

		protected void SetGemEffectColor(GameObject effect)
		{
			if (null != effect)
			{
				Color color = Color.white;
				// Wild gems keep white.
				switch (m_AssignedGemType)
				{
				case GemType.GEM_TYPE_DEFENCE:
					color = new Color(1.0f, 0.7058824f, 0.039215688f);
					break;
				case GemType.GEM_TYPE_ATTACK:
					color = new Color(1.0f, 0.3529412f, 0.3529412f);
					break;
				case GemType.GEM_TYPE_SKILL:
					color = new Color(0f, 0.78431374f, 1f);
					break;
				}

				// Tints both particle modifiers and UI images anywhere under the effect.
				var pcms = effect.GetComponentsInChildren<ParticleColorModifierComponent>();
				if (pcms != null)
				{
					for (int i = 0; i < pcms.Length; ++i)
					{
						pcms[i].SetColor(color);
					}
				}
				var images = effect.GetComponentsInChildren<Image>();
				if (images != null)
				{
					for (int i = 0; i < images.Length; ++i)
					{
						images[i].color = color;
					}
				}
			} 
		}
    }
}
