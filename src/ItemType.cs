namespace GalriVo.Inverse
{
    /// <summary>
    /// Kind of a bag entry, the ItemType field of BagItemSchema: a unit (hero, item or
    /// equipment, told apart by its content).
    /// </summary>
    public enum ItemType
    {
        Item = 0,
    }
}
