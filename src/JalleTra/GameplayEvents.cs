namespace JalleTra
{
    // Definitions of gameplay events in LOC UNITY a engine.
    //! Names of supported events.
    public enum GameplayEvent
    {
        /// <summary>
        /// Click events a gameplay trigger can react to; the first two clicks split by whether it
        /// is the first since level load.
        /// </summary>
        SimpleClick,  // Simple click. Use only for ember scene type.
        FirstClick,   // First afetr level load.
        NotFirstClick,    // Not first after level load.
        ClickWithGameplayObject,  // Click with game object in inventory. Name of this object must specified separatly.
        ClickWithInventoryObject, // Click with all inventory objects. Simply checking.
        AnyClick  // Any click.
    }

    //! Names of supported location events.
    public enum LocationEvent
    {
        /// <summary>
        /// Events raised on entering and leaving a location.
        /// </summary>
        EnterLocation,    //!< First after enter to the location.
        LeaveLocation     //!< First before leave this location.
    }

    //! Names of supported minigame events.
    public enum MinigameEvent
    {
        /// <summary>
        /// Events in a minigame's lifetime; the first-time and repeat variants split RunMiniGame.
        /// </summary>
        RunMiniGame,      //!< On run minigame.
        RunMiniGameFirstTime, //!< On first run minigame.
        RunMiniGameNotFirstTime,  //!< On not first run minigame.
        WinMinigame,      //!< On win message.
        LeaveMinigame     //!< On exit from minigame.
    }
}
