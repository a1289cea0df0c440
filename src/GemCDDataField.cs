namespace GalriVo.Inverse
{
    /// <summary>
    /// Gem cooldown ratio of a hero, changed by the AddGemCD property (WheelSlotTriggerComponent).
    /// </summary>
    public class GemCDDataField : AttributeDataField
    {
        public GemCDDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
