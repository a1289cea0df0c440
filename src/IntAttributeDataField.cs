namespace GalriVo.Inverse
{
    /// <summary>
    /// A whole-number unit value (HP, power): after each change the value is rounded to the
    /// nearest integer, so 120 plus 10.6 gives 131.
    /// </summary>
    public class IntAttributeDataField : AttributeDataField
    {
        public IntAttributeDataField(UnitContent content, int value) : base(content, value)
        {
        }

        public new int Value
        {
            get { return UnityEngine.Mathf.RoundToInt(base.Value); }
            set { base.Value = value; }
        }

        public override void ApplyValue(int operatorType, float value)
        {
            base.ApplyValue(operatorType, value);
            base.Value = UnityEngine.Mathf.RoundToInt(base.Value);
        }
    }
}
