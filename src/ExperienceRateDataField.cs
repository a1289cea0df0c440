namespace GalriVo.Inverse
{
    /// <summary>
    /// Experience rate a hero adds, changed by the AddExperienceRate property (HeroInfo.ExperienceRate).
    /// </summary>
    public class ExperienceRateDataField : AttributeDataField
    {
        public ExperienceRateDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
