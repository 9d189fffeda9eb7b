namespace JalleTra.UILogic
{
    /// <summary>
    /// How a bonus pack is shown in the store.
    /// </summary>
    public enum UIPackState
    {
        pack_Lock,
        pack_Purchased
    }
}
