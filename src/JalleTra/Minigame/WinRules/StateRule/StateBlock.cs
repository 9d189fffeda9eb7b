/*
 * Pairs an object with the active and visible flags a state rule expects of it; both default to
 * true.
 */
namespace JalleTra.Minigame.WinRules.StateRule
{
    [System.Serializable]
    public class StateBlock
    {
        public GameplayObject gameplayObject;
        public bool isActive = true;
        public bool isVisible = true;
    }
}
