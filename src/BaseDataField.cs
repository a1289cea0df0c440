namespace GalriVo.Inverse
{
    /// <summary>
    /// A unit value that equipment can change. EquipmentSystem.ApplyEquipBuffDebuff passes the
    /// field through every property of the equipment, and each property changes only the field
    /// type it is made for.
    /// </summary>
    public abstract class BaseDataField
    {
        /// <summary>
        /// The unit whose value this is.
        /// </summary>
        public UnitContent Content { get; private set; }

        protected BaseDataField(UnitContent content)
        {
            Content = content;
        }
    }
}
