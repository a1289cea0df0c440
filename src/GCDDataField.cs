namespace GalriVo.Inverse
{
    /// <summary>
    /// Cooldown of the wheel trigger, changed by the AddGCD property of each hero in turn (GameBuilderComponent).
    /// </summary>
    public class GCDDataField : AttributeDataField
    {
        public GCDDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
