namespace SPConfig.CG17.UserControls
{
    /// <summary>
    /// Checkable area item of the system tab and of the learning window: the same item as the
    /// internal GPRS receiver's area and zone lists. Id is zero-based, Name one-based.
    /// </summary>
    public class ItemCombSystem : ItemCombBoolGprsRec
    {
        public ItemCombSystem(int _id) : base(_id)
        {
        }
    }
}
