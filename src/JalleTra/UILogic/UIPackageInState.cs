namespace JalleTra.UILogic
{
    /// <summary>
    /// How the all-in package is shown in the store.
    /// </summary>
    public enum UIPackageInState
    {
        packageIn_Lock,
        packageIn_Purchased
    }
}
