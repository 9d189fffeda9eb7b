/*
 * Holds one object's accepted grid positions and the distance that PositionRule tolerates around
 * them.
 */
using JalleTra.Math;

namespace JalleTra.Minigame.WinRules.PositionRule
{
    [System.Serializable]
    public class PositionBlock
    {
        public GameplayObject gameplayObject;
        public float deltaDistance;
        public Vector2i[] positions;
    }
}
