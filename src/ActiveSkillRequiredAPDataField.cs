namespace GalriVo.Inverse
{
    /// <summary>
    /// Action points a team skill needs, changed by the AddActiveSkillMana property (HeroActiveSkillInfo.SetRequiredActionPoint).
    /// </summary>
    public class ActiveSkillRequiredAPDataField : AttributeDataField
    {
        public ActiveSkillRequiredAPDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
