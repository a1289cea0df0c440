namespace GalriVo.Inverse
{
    /// <summary>
    /// The currency a store entry costs, as StoreGachaData.costType holds it: 1 crystal, 2 gold.
    /// </summary>
    public enum ItemCurrencyType
    {
        CRYSTAL = 1,
        GOLD = 2,
    }
}
