namespace GalriVo.Inverse
{
    /// <summary>
    /// Critical hit rate of a hero, changed by the AddCriticalRate property (HeroInfo.CriticalRate).
    /// </summary>
    public class CriticalRateDataField : AttributeDataField
    {
        public CriticalRateDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
