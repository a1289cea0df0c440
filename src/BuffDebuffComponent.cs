/*
 * Base component for timed buffs and debuffs, placed on the receiving GameObject. The static
 * ApplyBuff methods create a subclass from its type name and replace any component with the same
 * name and BuffType. They then fill the timing data and compute Duration; RestoreBuff instead puts
 * back saved timing values. Each frame, Update advances CurrentTime and calls OnTrigger once per
 * Interval, counting TriggerCounts down and destroying the component when it reaches zero.
 * OnDestroy then runs OnDeInit and StopBuffEffect and unregisters from ShowBuffComponent. All
 * timing and skill data lives in m_Data, while subclass values travel as string lists through
 * Serialize and Deserialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/BuffDebuffComponent")]
    public class BuffDebuffComponent : MonoBehaviour
    {
        /// <summary>
        /// When assigned, Update feeds it the remaining share of Duration every frame.
        /// </summary>
        public IndicatorBarComponent IndicatorBarObject;

        public const string IS_BUFF_VAR_NAME = "IsBuff";

        /// <summary>
        /// Tag that subclasses set in their constructors; ApplyEffect overrides and CheckCriteria
        /// compare against it.
        /// </summary>
        public string Criteria = "none";

        /// <summary>
        /// Persistent effect spawned by PlayBuffEffect and recycled by StopBuffEffect.
        /// </summary>
        protected GameObject m_Effect;

        /// <summary>
        /// One save record holds every timing value and the skill info, and the properties below
        /// read and write it. Properties backed by SkillInfo return 0, false or empty, and ignore
        /// writes, until SkillInfo is set.
        /// </summary>
        protected RecoverableGameData.BuffDebuffSaveData m_Data = new RecoverableGameData.BuffDebuffSaveData();

        public string BuffName
        {
            get
            {
                return m_Data.BuffName;
            }
            set
            {
                m_Data.BuffName = value;
            }
        }

        public float Interval
        {
            get
            {
                return m_Data.Interval;
            }
            set
            {
                m_Data.Interval = value;
            }
        }

        public int TriggerCounts
        {
            get
            {
                return m_Data.TriggerCounts;
            }
            set
            {
                m_Data.TriggerCounts = value;
            }
        }

        public string BuffIconName
        {
            get
            {
                if (null != m_Data.SkillInfo)
                {
                    return m_Data.SkillInfo.BuffIconName;
                }
                return string.Empty;
            }
            set
            {
                if (null != m_Data.SkillInfo)
                {
                    m_Data.SkillInfo.BuffIconName = value;
                }
            }
        }

        /// <summary>
        /// Together with BuffName, decides which existing component ApplyBuff replaces.
        /// </summary>
        public int BuffType
        {
            get
            {
                if (null != m_Data.SkillInfo)
                {
                    return m_Data.SkillInfo.BuffType;
                }
                return 0;
            }
            set
            {
                if (null != m_Data.SkillInfo)
                {
                    m_Data.SkillInfo.BuffType = value;
                }
            }
        }

        public string BuffEffectName
        {
            get
            {
                if (null != m_Data.SkillInfo)
                {
                    return m_Data.SkillInfo.BuffEffectName;
                }
                return string.Empty;
            }
            set
            {
                if (null != m_Data.SkillInfo)
                {
                    m_Data.SkillInfo.BuffEffectName = value;
                }
            }
        }

        public int BuffSoundID
        {
            get
            {
                if (null != m_Data.SkillInfo)
                {
                    return m_Data.SkillInfo.BuffSoundID;
                }
                return 0;
            }
            set
            {
                if (null != m_Data.SkillInfo)
                {
                    m_Data.SkillInfo.BuffSoundID = value;
                }
            }
        }

        /// <summary>
        /// Reads false when there is no SkillInfo, so RemoveAllBuffs and RandomRemoveBuff treat
        /// such a component as a debuff.
        /// </summary>
        public bool IsBuff
        {
            get
            {
                if (null != m_Data.SkillInfo)
                {
                    return m_Data.SkillInfo.IsBuff;
                }
                return false;
            }
            set
            {
                if (null != m_Data.SkillInfo)
                {
                    m_Data.SkillInfo.IsBuff = value;
                }
            }
        }

        public bool IsInstantTriggered
        {
            get
            {
                return m_Data.IsInstantTriggered;
            }
            set
            {
                m_Data.IsInstantTriggered = value;
            }
        }

        /// <summary>
        /// The private setters below are written only by ApplyBuff, RestoreBuff and Update in this
        /// class.
        /// </summary>
        public int HasTriggeredCount
        {
            get
            {
                return m_Data.HasTriggeredCount;
            }
            private set
            {
                m_Data.HasTriggeredCount = value;
            }
        }

        public float CurrentTime
        {
            get
            {
                return m_Data.CurrentTime;
            }
            private set
            {
                m_Data.CurrentTime = value;
            }
        }

        /// <summary>
        /// Total expected running time, used by Update as the denominator of the indicator bar.
        /// </summary>
        public float Duration
        {
            get
            {
                return m_Data.Duration;
            }
            private set
            {
                m_Data.Duration = value;
            }
        }

        /// <summary>
        /// Grows only while IndicatorBarObject is assigned.
        /// </summary>
        public float TotalDeltaTime
        {
            get
            {
                return m_Data.TotalDeltaTime;
            }
            private set
            {
                m_Data.TotalDeltaTime = value;
            }
        }

        /// <summary>
        /// Set on application quit so that OnDestroy skips its end-of-buff work during shutdown.
        /// </summary>
        private bool m_IsQuitting = false;

        void Awake()
        {
        }

        /// <summary>
        /// Returns null if receiver is null, buffName is empty, basicSkillInfo is null, the type
        /// cannot be found, or a debuff meets a DebuffImmuneBuffComponent. Otherwise returns the
        /// new component with its timing filled in.
        /// </summary>
        public static Component ApplyBuff(
            GameObject receiver,
            string buffName,
            float interval,
            int triggerCount,
            BasicSkillInfo basicSkillInfo,
            bool instantTrigger = false)
        {
            if (null != receiver
                && !string.IsNullOrEmpty(buffName)
                && null != basicSkillInfo)
            {
                // Only debuffs are blocked by immunity; buffs always pass this check.
                if (!basicSkillInfo.IsBuff)
                {
                    DebuffImmuneBuffComponent debuffImmune = receiver.GetComponent<DebuffImmuneBuffComponent>();
                    if (null != debuffImmune)
                    {
                        return null;
                    }
                }

                // A component with the same BuffName and BuffType is removed immediately, so a
                // reapplied buff replaces the old one instead of stacking.
                BuffDebuffComponent[] components = receiver.GetComponents<BuffDebuffComponent>();
                if (null != components)
                {
                    for (int i = 0; i < components.Length; ++i)
                    {
                        if (components[i].BuffName.Equals(buffName)
                            && components[i].BuffType == basicSkillInfo.BuffType)
                        {
                            DestroyImmediate(components[i]);
                        }
                    }
                }
                // buffName must be a class name in the GalriVo.Inverse namespace. For an unknown
                // name, GetType returns null, and the method ends without adding a component and
                // returns null.
                BuffDebuffComponent buffOrDebuff = receiver.AddComponent(
                    System.Type.GetType(
                        string.Format("GalriVo.Inverse.{0}", buffName))) as BuffDebuffComponent;
                if (null != buffOrDebuff)
                {
                    buffOrDebuff.BuffName = buffName;
                    buffOrDebuff.Interval = interval;
                    buffOrDebuff.TriggerCounts = triggerCount;
                    // SkillInfo must be set before IsBuff, because the IsBuff setter writes
                    // through SkillInfo and ignores the value while it is null.
                    buffOrDebuff.m_Data.SkillInfo = basicSkillInfo;
                    buffOrDebuff.IsBuff = basicSkillInfo.IsBuff;
                    buffOrDebuff.HasTriggeredCount = 0;
                    buffOrDebuff.IsInstantTriggered = instantTrigger;
                    int instantCount = 0;
                    if (instantTrigger)
                    {
                        // Starting CurrentTime at Interval makes the first Update fire OnTrigger
                        // at once.
                        buffOrDebuff.CurrentTime = interval;
                        instantCount = 1;
                    }
                    // Example: 5 triggers with an interval of 2 give a Duration of 10, or 8 when
                    // instant, since the first trigger costs no time.
                    buffOrDebuff.Duration = ((float)(buffOrDebuff.TriggerCounts - instantCount)) * buffOrDebuff.Interval;
                    buffOrDebuff.TotalDeltaTime = 0;
                    return buffOrDebuff;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a fresh copy on receiver from another component's name, interval, trigger count,
        /// skill info and instant flag. Timing restarts, and the subclass values are carried over
        /// through Serialize and Deserialize.
        /// </summary>
        public static Component ApplyBuff(GameObject receiver, BuffDebuffComponent component)
        {
            if (null != receiver
                && null != component)
            {
                BuffDebuffComponent buff = ApplyBuff(
                    receiver,
                    component.BuffName,
                    component.Interval,
                    component.TriggerCounts,
                    component.m_Data.SkillInfo,
                    component.IsInstantTriggered) as BuffDebuffComponent;
                if (null != buff)
                {
                    // Serialization
                    List<string> parameter;
                    // The base Serialize yields null and the base Deserialize ignores it;
                    // subclasses write their own fields in an order that their Deserialize reads
                    // back.
                    component.Serialize(out parameter);
                    buff.Deserialize(parameter);

                    return buff;
                }
            }
            return null;
        }

        /// <summary>
        /// Variant whose Interval, TriggerCounts and IsInstantTriggered come from the new
        /// component's ParseParameters, which reads the skill info's parameters. That call must
        /// run before Duration is computed.
        /// </summary>
        public static Component ApplyBuff(
            GameObject receiver,
            string buffName,
            BasicSkillInfo basicSkillInfo)
        {
            if (null != receiver
                && !string.IsNullOrEmpty(buffName)
                && null != basicSkillInfo)
            {
                if (!basicSkillInfo.IsBuff)
                {
                    DebuffImmuneBuffComponent debuffImmune = receiver.GetComponent<DebuffImmuneBuffComponent>();
                    if (null != debuffImmune)
                    {
                        return null;
                    }
                }

                BuffDebuffComponent[] components = receiver.GetComponents<BuffDebuffComponent>();
                if (null != components)
                {
                    for (int i = 0; i < components.Length; ++i)
                    {
                        if (components[i].BuffName.Equals(buffName)
                            && components[i].BuffType == basicSkillInfo.BuffType)
                        {
                            DestroyImmediate(components[i]);
                        }
                    }
                }
                BuffDebuffComponent buffOrDebuff = receiver.AddComponent(
                    System.Type.GetType(
                        string.Format("GalriVo.Inverse.{0}", buffName))) as BuffDebuffComponent;
                if (null != buffOrDebuff)
                {
                    // SkillInfo is assigned before ParseParameters reads it; the base
                    // ParseParameters is empty, so Interval and TriggerCounts stay 0 unless a
                    // subclass sets them.
                    buffOrDebuff.m_Data.SkillInfo = basicSkillInfo;
                    buffOrDebuff.ParseParameters();

                    buffOrDebuff.BuffName = buffName;
                    buffOrDebuff.IsBuff = basicSkillInfo.IsBuff;
                    buffOrDebuff.HasTriggeredCount = 0;
                    int instantCount = 0;
                    if (buffOrDebuff.IsInstantTriggered)
                    {
                        buffOrDebuff.CurrentTime = buffOrDebuff.Interval;
                        instantCount = 1;
                    }
                    buffOrDebuff.Duration = ((float)(buffOrDebuff.TriggerCounts - instantCount)) * buffOrDebuff.Interval;
                    buffOrDebuff.TotalDeltaTime = 0;
                    return buffOrDebuff;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts back a saved buff with the timing values given, without recomputing Duration,
        /// checking immunity or matching BuffType. Subclass values are not set here.
        /// </summary>
        public static Component RestoreBuff(
            GameObject receiver,
            string buffName,
            float interval,
            float duration,
            float currentTime,
            float deltaTime,
            int hasTriggerCount,
            int triggerCount,
            BasicSkillInfo basicSkillInfo,
            bool instantTrigger)
        {
            if (null != receiver
                && !string.IsNullOrEmpty(buffName)
                && null != basicSkillInfo)
            {
                // GetComponent with a string looks up by type name, so only the first component of
                // that class is replaced.
                BuffDebuffComponent buffOrDebuff = receiver.GetComponent(buffName) as BuffDebuffComponent;
                if (null != buffOrDebuff)
                {
                    DestroyImmediate(buffOrDebuff);
                }
                buffOrDebuff = receiver.AddComponent(
                    System.Type.GetType(
                        string.Format("GalriVo.Inverse.{0}", buffName))) as BuffDebuffComponent;
                if (null != buffOrDebuff)
                {
                    buffOrDebuff.BuffName = buffName;
                    buffOrDebuff.Interval = interval;
                    buffOrDebuff.TriggerCounts = triggerCount;
                    buffOrDebuff.m_Data.SkillInfo = basicSkillInfo;
                    buffOrDebuff.IsBuff = basicSkillInfo.IsBuff;
                    buffOrDebuff.HasTriggeredCount = hasTriggerCount;
                    buffOrDebuff.IsInstantTriggered = instantTrigger;
                    buffOrDebuff.CurrentTime = currentTime;
                    buffOrDebuff.Duration = duration;
                    buffOrDebuff.TotalDeltaTime = deltaTime;
                    return buffOrDebuff;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes at most one component, the first whose type name equals buffName.
        /// </summary>
        public static void RemoveBuffByName(GameObject receiver, string buffName)
        {
            if (null != receiver && !string.IsNullOrEmpty(buffName))
            {
                BuffDebuffComponent buffOrDebuff = receiver.GetComponent(buffName) as BuffDebuffComponent;
                if (null != buffOrDebuff)
                {
                    DestroyImmediate(buffOrDebuff);
                }
            }
        }

        /// <summary>
        /// Removes every buff when isBuff is true, or every debuff, including components without
        /// SkillInfo, when it is false.
        /// </summary>
        public static void RemoveAllBuffs(GameObject receiver, bool isBuff)
        {
            if (null != receiver)
            {
                BuffDebuffComponent[] buffDebuffComponents = receiver.GetComponents<BuffDebuffComponent>();
                // The array is taken before the loop, so destroying items does not change which
                // components are visited.
                foreach (var item in buffDebuffComponents)
                {
                    if (item.IsBuff == isBuff)
                    {
                        DestroyImmediate(item);
                    }
                }
            }
        }

        /// <summary>
        /// Removes one matching component chosen at random. For example, with 3 matches,
        /// Random.Range(0, 3) picks an index from 0 to 2; with no match nothing happens.
        /// </summary>
        public static void RandomRemoveBuff(GameObject receiver, bool isBuff)
        {
            if (null != receiver)
            {
                BuffDebuffComponent[] buffDebuffComponents = receiver.GetComponents<BuffDebuffComponent>();
                List<int> buffIndex = new List<int>();
                for (int i = 0; i < buffDebuffComponents.Length; i++)
                {
                    if (buffDebuffComponents[i].IsBuff == isBuff)
                    {
                        buffIndex.Add(i);
                    }
                }
                if (buffIndex.Count > 0)
                {
                    int randomIndex = buffIndex.Count > 1 ? Random.Range(0, buffIndex.Count) : 0;
                    DestroyImmediate(buffDebuffComponents[buffIndex[randomIndex]]);
                }
            }
        }

        /// <summary>
        /// Sets the sprite of the Image on the child at "Type/Icon"; a missing child or Image
        /// leaves the effect unchanged.
        /// </summary>
        public static void ApplyBuffDebuffEffectImage(GameObject effect, string effectImage)
        {
            if (null != effect && !string.IsNullOrEmpty(effectImage))
            {
                Transform transform = effect.transform.Find("Type/Icon");
                if (null != transform && null != transform.gameObject)
                {
                    Image image = transform.gameObject.GetComponent<Image>();
                    if (null != image)
                    {
                        image.sprite = SpriteManager.Instance.GetSprite(effectImage);
                    }
                }
            }
        }

        /// <summary>
        /// Splits effect names of the form "name##image" when they contain "Buff" or "Debuff". For
        /// example, "AttackBuff##icon" on a hero gives "HeroAttackBuff" and "icon". effect must not
        /// be null, since Contains is called on it directly.
        /// </summary>
        public static void GetBuffDebuffEffectInfo(
            string effect,
            bool isOnHero,
            out string effectName,
            out string effectImage)
        {
            effectName = effect;
            effectImage = string.Empty;

            string[] separator = { "##" };
            if (effect.Contains("Buff") || effect.Contains("Debuff"))
            {
                string[] split = effect.Split(separator, System.StringSplitOptions.None);
                // Without "##", the name stays as given and the image empty; parts after the
                // second are ignored.
                if (split.Length >= 2)
                {
                    effectName = isOnHero ?
                        "Hero" + split[0] :
                        "Monster" + split[0];
                    effectImage = split[1];
                }
            }
        }

        /// <summary>
        /// Subclasses call this first. An instant buff gets CurrentTime reset to Interval here,
        /// then the component registers with ShowBuffComponent and plays its sound and effect.
        /// </summary>
        public virtual void Start()
        {
            if (IsInstantTriggered)
            {
                CurrentTime = Interval;
            }
            ShowBuffComponent showBuff = this.gameObject.GetComponent<ShowBuffComponent>();
            if (null != showBuff)
            {
                showBuff.AddBuff(this);
            }
            AudioManager.Instance.PlaySound(BuffSoundID);
            PlayBuffEffect();
        }

        private void OnApplicationQuit()
        {
            m_IsQuitting = true;
        }

        /// <summary>
        /// Order matters: OnDeInit applies the subclass's closing effect, then StopBuffEffect
        /// clears visuals, then the buff is removed from the display.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (!m_IsQuitting)
            {
                OnDeInit();
                StopBuffEffect();
                ShowBuffComponent showBuff = this.gameObject.GetComponent<ShowBuffComponent>();
                if (null != showBuff)
                {
                    showBuff.RemoveBuff(this);
                }
            }
        }

        protected virtual void OnDeInit()
        {
        }

        public virtual void Serialize(out List<string> parameter)
        {
            parameter = null;
        }

        public virtual void Deserialize(List<string> parameter)
        {
        }

        /// <summary>
        /// Writes a value for Serialize in the invariant culture, so a saved battle reads back the
        /// same after the device's locale changes.
        /// </summary>
        protected static string SerializeFloat(float value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a value SerializeFloat wrote; a value saved earlier in the device's own culture is
        /// read in that culture.
        /// </summary>
        protected static float DeserializeFloat(string value)
        {
            float result;
            // Tries the invariant culture first; float.Parse then uses the current culture and
            // throws if that fails too.
            return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : float.Parse(value);
        }

        public virtual void ParseParameters()
        {
        }

        /// <summary>
        /// Example with Interval 1 and TriggerCounts 2: CurrentTime grows by the battle delta until
        /// it reaches 1, then OnTrigger runs and the count drops to 1. At the second trigger it
        /// reaches 0 and the component destroys itself.
        /// </summary>
        private void Update()
        {
            OnEarlyUpdate();

            if (CurrentTime >= Interval)
            {
                // A TriggerCounts of 0 or less means no limit: OnTrigger fires every Interval and
                // the buff never removes itself.
                if (TriggerCounts > 0)
                {
                    // Trigger!!!
                    OnTrigger();

                    TriggerCounts -= 1;
                    HasTriggeredCount += 1;

                    if (TriggerCounts == 0)
                    {
                        DestroyImmediate(this);
                    }
                }
                else
                {
                    OnTrigger();
                }
                // CurrentTime resets to 0 rather than subtracting Interval, so any overshoot is
                // dropped; a frame that reaches the interval adds no delta.
                CurrentTime = 0;
            }
            else
            {
                CurrentTime += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
            }

            if (null != IndicatorBarObject)
            {
                TotalDeltaTime += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
                // Example: with Duration 10 and 2.5 elapsed, the bar shows 0.75.
                IndicatorBarObject.SetValue(1 - (TotalDeltaTime / Duration));
            }
        }

        protected virtual void OnEarlyUpdate()
        {
        }

        protected virtual void OnTrigger()
        {
        }

        /// <summary>
        /// The base versions return the value unchanged; subclasses scale it only when criteria
        /// equals their Criteria.
        /// </summary>
        public virtual float ApplyEffect(float value, string criteria)
        {
            return value;
        }

        public virtual int ApplyEffect(int value, string criteria)
        {
            return value;
        }

        public virtual bool ApplyEffect(bool value, string criteria)
        {
            return value;
        }

        /// <summary>
        /// An empty or null criteria always gives false, even against the default "none".
        /// </summary>
        public bool CheckCriteria(string criteria)
        {
            if (!string.IsNullOrEmpty(criteria))
            {
                return Criteria == criteria;
            }
            return false;
        }

        public virtual bool IsActionBlockable()
        {
            return false;
        }

        /// <summary>
        /// Spawns a one-off effect at targetPosition, named from SkillInfo.EffectName and given its
        /// icon image, and plays the buff sound; nothing happens without SkillInfo.
        /// </summary>
        public void SpawnBuffDebuffEffect(Vector3 targetPosition, bool isOnHero)
        {
            if (null != m_Data && null != m_Data.SkillInfo)
            {
                string effectName = m_Data.SkillInfo.EffectName;
                string effectImage = string.Empty;
                GetBuffDebuffEffectInfo(
                    m_Data.SkillInfo.EffectName,
                    isOnHero,
                    out effectName,
                    out effectImage);
                GameObject effect = BattleEffectManager.Instance.SpawnEffectByName(
                    effectName);
                if (null != effect)
                {
                    effect.transform.position = targetPosition;
                    ApplyBuffDebuffEffectImage(effect, effectImage);
                }
                AudioManager.Instance.PlaySound(m_Data.SkillInfo.BuffSoundID);
            }
        }

        protected virtual void PlayBuffEffect()
        {
            if (!string.IsNullOrEmpty(BuffEffectName))
            {
                m_Effect = BattleEffectManager.Instance.SpawnEffectByName(
                    BuffEffectName);
                if (null != m_Effect)
                {
                    // Every RecyclableObjectComponent in the effect is removed, leaving
                    // StopBuffEffect to hand the effect back to BattleEffectManager.
                    RecyclableObjectComponent[] rocs = m_Effect.GetComponentsInChildren<RecyclableObjectComponent>();

                    foreach (var roc in rocs)
                    {
                        DestroyImmediate(roc);
                    }

                    SkeletonAnimation sa = m_Effect.GetComponent<SkeletonAnimation>();
                    if (null != sa)
                    {
                        sa.AnimationName = "animation";
                    }

                    // The effect is placed at the target point of the object carrying the buff.
                    m_Effect.transform.position = PlaySkillEffect.GetTargetPoint(gameObject);
                }
            }
        }

        /// <summary>
        /// Recycles the persistent effect if one exists and clears the reference either way.
        /// </summary>
        protected virtual void StopBuffEffect()
        {
            if (null != m_Effect)
            {
                BattleEffectManager.Instance.RecycleObject(m_Effect);
            }
            m_Effect = null;
        }
    }
}
