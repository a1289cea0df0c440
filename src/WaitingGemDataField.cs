namespace GalriVo.Inverse
{
    /// <summary>
    /// Chance that a hero resets its waiting gems, changed by the ResetWaitingGem property (HeroInfo.ResetWaitingGemRate).
    /// </summary>
    public class WaitingGemDataField : AttributeDataField
    {
        public WaitingGemDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
