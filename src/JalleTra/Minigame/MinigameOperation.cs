using System;

namespace JalleTra.Minigame
{
    /// <summary>
    /// What a minigame does when it starts, is left or is won.
    /// </summary>
    [Serializable]
    public class MinigameOperation
    {
        public MinigameEvent MinigameEvent;
        public GameplayAction MinigameAction;
        public bool IsOnlyOnce;
    }
}
