/*
 * Holds the game's string constants; the example host registers its alert prefab under
 * AlertPrefabName.
 */
namespace JalleTra
{
    public static class GameConstants
    {
        public const string AlertPrefabName = "Prefabs/Alert";
        public const string ItemSignPrefabPath = "Prefabs/ItemSign";
        public const string RateMeCloseAction = "[Close]";
        public const string kYouTubePrefix = "https://www.youtube.com/watch?v=";
    }
}
