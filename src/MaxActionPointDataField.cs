namespace GalriVo.Inverse
{
    /// <summary>
    /// Maximum action points of the hero team, changed by the AddMaxMana property (HeroTeamComponent).
    /// </summary>
    public class MaxActionPointDataField : AttributeDataField
    {
        public MaxActionPointDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
