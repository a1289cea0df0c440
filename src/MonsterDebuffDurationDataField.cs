namespace GalriVo.Inverse
{
    /// <summary>
    /// Duration of a debuff a hero casts on a monster, changed by the AddDebuffTime property (ApplyBuff).
    /// </summary>
    public class MonsterDebuffDurationDataField : AttributeDataField
    {
        public MonsterDebuffDurationDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
