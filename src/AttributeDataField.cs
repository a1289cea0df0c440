namespace GalriVo.Inverse
{
    /// <summary>
    /// A numeric unit value. The add properties pass operator 0 and the multiply properties
    /// operator 1 to ApplyValue.
    /// </summary>
    public class AttributeDataField : BaseDataField
    {
        public AttributeDataField(UnitContent content, float value) : base(content)
        {
            Value = value;
        }

        public float Value { get; set; }

        /// <summary>
        /// Operator 0 adds the amount (10 and 2.5 give 12.5); operator 1 multiplies by it (10 and
        /// -0.25 give -2.5), which the multiply properties then add to the original value. Any
        /// other operator leaves the value unchanged.
        /// </summary>
        public virtual void ApplyValue(int operatorType, float value)
        {
            switch (operatorType)
            {
                case 0:
                    Value += value;
                    break;
                case 1:
                    Value *= value;
                    break;
                default:
                    UnityEngine.Debug.LogWarning(string.Format("Unknown attribute operator type: {0}", operatorType));
                    break;
            }
        }
    }
}
