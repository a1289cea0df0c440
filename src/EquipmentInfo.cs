/*
 * Describes a piece of equipment and the stat modifiers it carries. EquipmentInfo keeps the item's
 * level and property IDs. ApplyPropertyList turns these, through content data, into
 * EquipmentProperty instances that EquipmentSystem builds from a command name. Each property class
 * is tagged with an EquipmentProperty attribute whose Name is that command, and ParseParameters
 * fills its amount before use. Each property's Apply is later handed a data field; it changes the
 * field only when the field is the type it targets, and returns it either way, so properties can
 * be chained over the same field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class EquipmentInfo : UnitInfo
    {
        /// <summary>
        /// Holds one enchant slot's data. EquipmentSystem.ApplyEquipBuffDebuff applies its
        /// FieldPropertyList after the equipment's own properties, one enchant after another in
        /// list order.
        /// </summary>
        public class EnchantInfo
        {
            public int ID;
            public int SlotIndex; // Enchant slot index
            public int Times;
            public int Value;
            public List<EquipmentProperty> FieldPropertyList;
        }
        private int m_Level;
        /// <summary>
        /// Property IDs from the server, stored as int with an initial capacity of 4. Changing them
        /// has no effect on FieldPropertyList until ApplyPropertyList runs again.
        /// </summary>
        protected List<int> m_PropertyIDList = new List<int>(4);
        /// <summary>
        /// ApplyPropertyList rebuilds this from scratch, and EquipmentSystem applies it in list
        /// order to a data field.
        /// </summary>
        public System.Collections.Generic.List<EquipmentProperty> FieldPropertyList = new List<EquipmentProperty>();

        public System.Collections.Generic.List<EnchantInfo> EnchantInfoList = new List<EnchantInfo>();
        /// <summary>
        /// Stays CLASS_TYPE_EQUIPMENT unless InitItemData finds a matching unit class, in which
        /// case it holds that class ID cast to the enum.
        /// </summary>
        public HeroInfo.ClassType ClassTypeObject = HeroInfo.ClassType.CLASS_TYPE_EQUIPMENT;
        public string Class = string.Empty;

    	#region constructor
        public EquipmentInfo()
        {
        }
        public EquipmentInfo(BagItemSchema data) : base(data)
        {
        }
    	#endregion

        /// <summary>
        /// MaxLevel and PropertyLevel both return a fixed 1; only Level differs per item.
        /// </summary>
        public int MaxLevel { get { return 1; } }
    	
        public override int PropertyLevel { get { return 1; } }
        public override int Level { get { return m_Level; } set { m_Level = value; } }
        /// <summary>
        /// EquipmentSystem.Process clears this when an unequip reply arrives for this equipment
        /// without a hero.
        /// </summary>
        public HeroInfo Owner { get;set;}

    	#region Init Infomation
        public override void InitData(BagItemSchema data)
        {
            // Cleared first so a reused instance does not keep IDs from earlier data; with no
            // EquipmentData the list ends empty.
            m_PropertyIDList.Clear();
            Level = data.Level;
            if (data.EquipmentData != null)
            {
                foreach (uint propertyID in data.EquipmentData.PropertyIDList)
                {
                    m_PropertyIDList.Add((int)propertyID);
                }
            }

            // Level and IDs are set before the base call, so if the base reaches the overridden
            // InitItemData, ApplyPropertyList already sees this item's values.
            base.InitData(data);
        }

        public override void InitItemData(uint ItemID)
        {
            // The base runs first; the null check and class lookup below use UnitContent as it
            // stands afterward.
            base.InitItemData(ItemID);
            if (UnitContent != null)
            {
                // Linear search for the unit class whose id equals UnitContent.unitClassID; the
                // first match sets both Class and ClassTypeObject. With no match both keep their
                // prior values, and the properties are still applied.
                foreach (ConfigContent.UnitClassProperty unitClass in ContentManager.Instance.ConfigContent.unitClassList)
                {
                    if (UnitContent.unitClassID == unitClass.id)
                    {
                        this.Class = unitClass.name;
                        ClassTypeObject = (HeroInfo.ClassType)UnitContent.unitClassID;
                        break;
                    }
                }
                ApplyPropertyList();
            }
            else
            {
                // Without unit content only a warning is logged, and FieldPropertyList is left as
                // it was.
                Debug.LogWarning(string.Format("!!!!! Can't find UnitContent item ID: {0}.", ItemID));
            }
        }

    	#endregion
        #region PropertyID
        public void ClearPropertyIDList()
        {
            if (m_PropertyIDList != null)
                m_PropertyIDList.Clear();
        }

        public void AddPropertyID(uint id)
        {
            if (m_PropertyIDList != null)
                m_PropertyIDList.Add((int)id);
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes alter this item's IDs.
        /// </summary>
        public List<int> GetPropertIDList()
        {
            return m_PropertyIDList;
        }
        #endregion

    	#region Property
        public void ApplyPropertyList()
        {
            // Cleared first so that repeated calls replace the list instead of appending to it.
            FieldPropertyList.Clear();
            // ToArray passes a snapshot of the IDs; the content lookup also receives the current
            // Level.
            List<UnitEquipmentProperty> data = ContentManager.Instance.GetUnitEquipmentData(UnitContent, Level, m_PropertyIDList.ToArray(), false);
            foreach (UnitEquipmentProperty obj in data)
            {
                // A command with no registered class yields null, and that entry is dropped
                // without a message.
                EquipmentProperty property = EquipmentSystem.Instance.GenerateEquipmentPropertyByCommand(obj.command);
                if (property != null)
                {
                    // Each new instance gets its localization key, then its percentage flag, then
                    // its amount from the arguments, before it joins the list.
                    property.SetLocalizationID(obj.id);
                    property.IsPercentage = obj.isPercentage;
                    property.ParseParameters(obj.arguments);
                    FieldPropertyList.Add(property);
                }
            }

        }
		#endregion
    }

	/// <summary>
	/// Serves two roles. As an attribute, its two-argument constructor tags a property class with
	/// an ID and the command Name that EquipmentSystem looks it up by. As a base class, its
	/// instances carry the runtime amount and apply it to data fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class EquipmentProperty : System.Attribute
    {
        public static readonly string LOCALIZATION_ID_PREFIX = "EQUIPMENT_ABILITY_";

        public int ID;
        public string Name;
        public string LocalizationID;
        public bool IsPercentage;
        /// <summary>
        /// Read-only outside the class; subclasses set m_Amount in ParseParameters, and it stays 0
        /// if they never do.
        /// </summary>
        public float Amount
        {
            get { return m_Amount; }
        }

        protected float m_Amount;
        /// <summary>
        /// Operator code passed on to AttributeDataField.ApplyValue together with m_Amount.
        /// </summary>
        protected int m_OperatorType;

        public EquipmentProperty()
        {
        }
        public EquipmentProperty(int id, string name)
        {
            ID = id;
            Name = name;
        }
        /// <summary>
        /// The base returns null; every subclass in this file overrides it and returns the field it
        /// received, changed or not.
        /// </summary>
        public virtual BaseDataField Apply(BaseDataField inputField) { return null; }
        public virtual void ParseParameters(System.Collections.Generic.List<string> parameters) { }
        public virtual void SetLocalizationID(int id)
        {
            // Example: id 7 gives EQUIPMENT_ABILITY_7.
            LocalizationID = string.Format("{0}{1}", LOCALIZATION_ID_PREFIX, id);
        }
    }

	#region Equip Property
	// Add value on a Attribute
    public class EquipmentAddAttributeProperty : EquipmentProperty
    {
        public EquipmentAddAttributeProperty()
        {
            // Every subclass of this class, including those whose names say Multiply, passes
            // operator type 0 to ApplyValue.
            m_OperatorType = 0;
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            // A field that is not an AttributeDataField is returned untouched.
            AttributeDataField attribute = inputField as AttributeDataField;
            if (attribute != null)
            {
                attribute.ApplyValue(m_OperatorType, m_Amount);
                return attribute;
            }
            return inputField;
        }
        /// <summary>
        /// Only the first parameter is read, and an empty list leaves Amount at 0. Content numbers
        /// use a dot whatever the device's culture; float.Parse throws on text it cannot read.
        /// </summary>
        public override void ParseParameters(System.Collections.Generic.List<string> parameters)
        {
            if (parameters.Count > 0)
            {
                m_Amount = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    public class EquipmentMultiplyAttributeProperty : EquipmentProperty
    {
        public EquipmentMultiplyAttributeProperty()
        {
            // Subclasses of this class pass operator type 1 to ApplyValue.
            m_OperatorType = 1;
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            AttributeDataField attribute = inputField as AttributeDataField;
            if (attribute != null)
            {
                attribute.ApplyValue(m_OperatorType, m_Amount);
                return attribute;
            }
            return inputField;
        }
        /// <summary>
        /// Reads only the first parameter with the invariant culture, as the Add variant does; an
        /// empty list leaves Amount at 0.
        /// </summary>
        public override void ParseParameters(System.Collections.Generic.List<string> parameters)
        {
            if (parameters.Count > 0)
            {
                m_Amount = float.Parse(parameters[0], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// The Name here is the command string content data must use. This class changes only
    /// HPDataField and returns any other field as given, so one property can be run over every
    /// field.
    /// </summary>
    [EquipmentProperty(0, "AddHP")]
    public class EquipmentAddHPProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddHPProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is HPDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(1, "AddPower")]
    public class EquipmentAddPowerProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddPowerProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is PowerDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(2, "AddMana")]
    public class EquipmentAddActionPointProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddActionPointProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is ActionPointDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(3, "AddMaxMana")]
    public class EquipmentAddMaxActionPointProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddMaxActionPointProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is MaxActionPointDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(4, "AddGCD")]
    public class EquipmentAddGCDProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddGCDProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is GCDDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(5, "AddGemCD")]
    public class EquipmentAddGemCDProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddGemCDProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is GemCDDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(6, "AddAbilityCD")]
    public class EquipmentAddAbilityCDProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddAbilityCDProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is AbilityCDDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(7, "AddActiveSkillMana")]
    public class EquipmentAddActiveSkillRequiredAPProperty : EquipmentMultiplyAttributeProperty
    {
        public EquipmentAddActiveSkillRequiredAPProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is ActiveSkillRequiredAPDataField)
            {
                // The value is saved before ApplyValue changes the field; then the saved value and
                // the new one are summed, floored and kept at 0 or above. Example: 5 before and
                // 2.5 after gives floor(7.5) = 7, and a sum of -3 becomes 0, since Mathf.Clamp
                // with min 0 above max -3 returns the min.
                ActiveSkillRequiredAPDataField attribute = inputField as ActiveSkillRequiredAPDataField;
                float baseValue = attribute.Value;
                base.Apply(attribute);
                baseValue = Mathf.Floor(baseValue + attribute.Value);
                attribute.Value = Mathf.Clamp(baseValue, 0, baseValue);
            }
            return inputField;
        }
    }

    [EquipmentProperty(8, "AddCriticalRate")]
    public class EquipmentAddCriticalRateProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddCriticalRateProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is CriticalRateDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(9, "ResetWaitingGem")]
    public class EquipmentResetWaitingGemProperty : EquipmentAddAttributeProperty
    {
        public EquipmentResetWaitingGemProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is WaitingGemDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(10, "AddBuffTime")]
    public class EquipmentMultiplyHeroBuffDurationProperty : EquipmentMultiplyAttributeProperty
    {
        public EquipmentMultiplyHeroBuffDurationProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is HeroBuffDurationDataField)
            {
                // Same summing as the active-skill property but without flooring: 4 before and 1.5
                // after gives 5.5, and a negative sum clamps to 0.
                HeroBuffDurationDataField attribute = inputField as HeroBuffDurationDataField;
                float baseValue = attribute.Value;
                base.Apply(attribute);
                baseValue += attribute.Value;
                attribute.Value = Mathf.Clamp(baseValue, 0, baseValue);
            }
            return inputField;
        }
    }

    [EquipmentProperty(11, "AddDebuffTime")]
    public class EquipmentMultiplyMonsterDebuffDurationProperty : EquipmentMultiplyAttributeProperty
    {
        public EquipmentMultiplyMonsterDebuffDurationProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is MonsterDebuffDurationDataField)
            {
                // Same summing and clamping as the hero buff duration property, applied to monster
                // debuff durations.
                MonsterDebuffDurationDataField attribute = inputField as MonsterDebuffDurationDataField;
                float baseValue = attribute.Value;
                base.Apply(attribute);
                baseValue += attribute.Value;
                attribute.Value = Mathf.Clamp(baseValue, 0, baseValue);
            }
            return inputField;
        }
    }

    [EquipmentProperty(12, "AddCoinDropRate")]
    public class EquipmentMultiplyCoinDropRateProperty : EquipmentAddAttributeProperty
    {
        public EquipmentMultiplyCoinDropRateProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is CoinDropRateDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    /// <summary>
    /// Shares attribute ID 12 with the coin drop class; registration keys on Name, so both classes
    /// are found.
    /// </summary>
    [EquipmentProperty(12, "AddExperienceRate")]
    public class EquipmentMultiplyExperienceRateProperty : EquipmentAddAttributeProperty
    {
        public EquipmentMultiplyExperienceRateProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is ExperienceRateDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

    [EquipmentProperty(14, "AddKnockdownRate")]
    public class EquipmentAddKnockdownRateProperty : EquipmentAddAttributeProperty
    {
        public EquipmentAddKnockdownRateProperty()
        {
        }
        public override BaseDataField Apply(BaseDataField inputField)
        {
            if (inputField is KnockdownRateDataField)
                return base.Apply(inputField);
            return inputField;
        }
    }

	#endregion
}
