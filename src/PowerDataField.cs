/*
 * Power attribute field that keeps the base integer attribute behaviour unchanged.
 */
namespace GalriVo.Inverse
{
    public class PowerDataField : IntAttributeDataField
    {
        public PowerDataField(UnitContent content, int value) : base(content, value)
        {
        }
    }
}
