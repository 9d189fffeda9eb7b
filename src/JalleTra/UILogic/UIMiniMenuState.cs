namespace JalleTra.UILogic
{
    /// <summary>
    /// States of the alert window.
    /// </summary>
    public enum UIMiniMenuState
    {
        state_Close,
        state_Purchased,
        state_Error,
        state_Loading,
        state_InternetError,
        state_DownloadPackError
    }
}
