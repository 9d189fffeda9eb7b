using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// The game's start-up object: the game's services come up before the first level loads, and
    /// each level scene that holds this object gets its locations and inventory going.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        /// <summary>
        /// Starts the game at a level as the select level menu opens it. The services come up first,
        /// so the level helper is there to give back the level's saved progress when its scene loads.
        /// </summary>
        /// <param name="fullLevelIndex">The level's index over all packs.</param>
        public static void StartLevel(int fullLevelIndex)
        {
            GameManager gameManager = GameManager.Instance;
            PackConfigManager packConfig = PackConfigManager.Instance;
            packConfig.SetActualPackByFullIndex(fullLevelIndex);
            packConfig.SetActualIndexByFull(fullLevelIndex);
            Application.LoadLevel(packConfig.GetActualLevel().LevelSceneName);
        }

        /// <summary>
        /// Runs when the level's scene is built: its locations are inited with the root shown, and
        /// the inventory is the scene's own.
        /// </summary>
        private void Awake()
        {
            LocationManager locationManager = LocationManager.Instance;
            Inventory inventory = Inventory.Instance;
        }
    }
}
