/*
 * Hit point field whose base operator update is followed by a floor of one.
 */
namespace GalriVo.Inverse
{
    public class HPDataField : IntAttributeDataField
    {
        public HPDataField(UnitContent content, int value) : base(content, value)
        {
        }

        public override void ApplyValue(int operatorType, float value)
        {
            base.ApplyValue(operatorType, value);

            // 血量不能为负
            Value = UnityEngine.Mathf.Clamp(Value, 1, Value);
        }
    }
}
