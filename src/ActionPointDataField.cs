namespace GalriVo.Inverse
{
    /// <summary>
    /// Action points a hero's ability gains, changed by the AddMana property (HeroAbilityInfo.SetActionPointGained).
    /// </summary>
    public class ActionPointDataField : AttributeDataField
    {
        public ActionPointDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
