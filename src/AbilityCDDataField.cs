namespace GalriVo.Inverse
{
    /// <summary>
    /// Cooldown of a hero's ability, changed by the AddAbilityCD property (HeroAbilityInfo.SetCDTime).
    /// </summary>
    public class AbilityCDDataField : AttributeDataField
    {
        public AbilityCDDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
