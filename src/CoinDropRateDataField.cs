namespace GalriVo.Inverse
{
    /// <summary>
    /// Coin drop rate a hero adds, changed by the AddCoinDropRate property (HeroInfo.CoinDropRate).
    /// </summary>
    public class CoinDropRateDataField : AttributeDataField
    {
        public CoinDropRateDataField(UnitContent content, float value) : base(content, value)
        {
        }
    }
}
