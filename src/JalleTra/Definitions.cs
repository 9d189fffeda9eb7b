namespace JalleTra
{
    /// <summary>
    /// Serializable so the platform can be set in the Inspector.
    /// </summary>
    [System.Serializable]
    public enum Platforms
    {
        iOS,
        Android,
        Amazon
    }

    // Base definition of game plot level state.
    public enum LevelState
    {
        /// <summary>
        /// Values are explicit; keep numbers fixed if states are saved as integers.
        /// </summary>
        Level_Lock = 0x0,    // Level locked.
        Level_UnKnown = 0x1,    // Pack not bought yet: its levels are not known to the player.
        Level_Close = 0x2,    // Locked and you see icon with object "Lock".
        Level_Open = 0x3,    // Open to play.
        Level_Complete = 0x4,    // Completed.
        Level_Hidden = 0x5     // Hidden level.
    }

    /// <summary>
    /// Menu screens that a transition can lead to.
    /// </summary>
    public enum TransitionMenuType
    {
        transition_Rate,
        transition_Bonus,
        transition_HowToPlay,
        transition_Walkthroughs,
        transition_WatchVideo,
        transition_MoreGamesAndroid,
        transition_SecretRoom
    }
}
