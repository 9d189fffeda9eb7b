/*
 * Holds one object's accepted angles and the tolerance RotationRule allows around each of them.
 */
namespace JalleTra.Minigame.WinRules.RotationRule
{
    [System.Serializable]
    public class RotationBlock
    {
        public GameplayObject gameplayObject;
        public float delta;
        public int[] angles;
    }
}
