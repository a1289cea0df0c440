namespace GalriVo.Inverse
{
    /// <summary>
    /// Chance that a hero's hit knocks a monster down, changed by the AddKnockdownRate property (ApplyDamage).
    /// </summary>
    public class KnockdownRateDataField : AttributeDataField
    {
        public KnockdownRateDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
