namespace GalriVo.Inverse
{
    /// <summary>
    /// Duration of a buff a hero casts on its side, changed by the AddBuffTime property (ApplyBuff).
    /// </summary>
    public class HeroBuffDurationDataField : AttributeDataField
    {
        public HeroBuffDurationDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
