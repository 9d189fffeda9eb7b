using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JalleTra.StateMachine
{
    /// <summary>
    /// A level's course: its progress saved and restored, the win, and what comes after it.
    /// </summary>
    public class LevelHelper : LevelSettingsHandler
    {
        /// <summary>
        /// Watches scene loads, so a level whose progress was saved gets it back when it is entered
        /// again.
        /// </summary>
        public LevelHelper()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// Completes the actual level and drops the saved progress, which belonged to it, so the
        /// level opened next starts fresh.
        /// </summary>
        public void WinLevel()
        {
            PackConfigManager.Instance.CompleteLevel();
            RemoveLevelData();
        }

        /// <summary>
        /// Drops the saved progress and the record of the level it belongs to.
        /// </summary>
        private void RemoveLevelData()
        {
            RemoveFilesOfContainingFolder("Minigames");
            RemoveFilesOfContainingFolder("GameplayObjects");
            RemoveFilesOfContainingFolder("Inventory");
            RemoveFilesOfContainingFolder("InventoryObjects");
            if (File.Exists(SavedLevelPath))
            {
                File.Delete(SavedLevelPath);
            }
        }

        /// <summary>
        /// The file that names the scene of the level whose progress is saved.
        /// </summary>
        private static string SavedLevelPath
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedData/Level.txt"); }
        }

        /// <summary>
        /// True when the saved progress belongs to the level of this scene.
        /// </summary>
        private static bool IsSavedLevel(string sceneName)
        {
            return File.Exists(SavedLevelPath) && File.ReadAllText(SavedLevelPath) == sceneName;
        }

        /// <summary>
        /// Loads the level after the actual one behind the load screen. Past the last level the game
        /// is won, a closed next pack shows the lock and a next level that is not open fails.
        /// </summary>
        public void LoadNextLevel(Action winGame, Action lockPack, Action fail, GameObject loadScreen)
        {
            PackConfigManager packConfig = PackConfigManager.Instance;
            int nextIndex = packConfig.GetFullIndex(packConfig.ActualPackIndex, packConfig.ActualLevelIndex) + 1;
            if (nextIndex >= packConfig.GetFullLevelList().Count)
            {
                winGame();
                return;
            }
            int packIndex = packConfig.GetPackIndexByFullIndex(nextIndex);
            if (!packConfig.GetPackByIndex(packIndex).IsPackOpen)
            {
                lockPack();
                return;
            }
            GameLevel nextLevel = packConfig.GetFullLevelList()[nextIndex];
            if (nextLevel.CurrentLevelState != LevelState.Level_Open && nextLevel.CurrentLevelState != LevelState.Level_Complete)
            {
                fail();
                return;
            }
            packConfig.ActualPackIndex = packIndex;
            packConfig.ActualLevelIndex = packConfig.GetLevelIndexByFullIndex(nextIndex);
            loadScreen.SetActive(true);
            Application.LoadLevel(nextLevel.LevelSceneName);
        }

        /// <summary>
        /// Saves the progress of the level being played, when the player leaves it for a menu or the
        /// application pauses. Only the last opened level of each pack keeps its progress, and
        /// another level's saved progress goes first.
        /// </summary>
        public void SaveLevel()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            if (IsHandledLevelScene(sceneName))
            {
                if (!IsSavedLevel(sceneName))
                {
                    RemoveLevelData();
                }
                SaveMinigameData();
                SaveGameplayObjectsData();
                SaveInventoryData();
                File.WriteAllText(SavedLevelPath, sceneName);
            }
        }

        /// <summary>
        /// A level of the packs that starts leaves the secret room behind.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (IsActualLevelScene(scene.name))
            {
                GameManager.Instance.IsSecretRoom = false;
            }
            if (IsHandledLevelScene(scene.name) && IsSavedLevel(scene.name))
            {
                LoadMinigamesData();
                LoadGameplayObjectData();
                LoadInventoryData();
            }
        }

        /// <summary>
        /// True when a level is being played, the scene is its own and that level keeps its progress.
        /// </summary>
        private bool IsHandledLevelScene(string sceneName)
        {
            return IsActualLevelScene(sceneName) && CanHandleLevelDataForLevel(PackConfigManager.Instance.ActualLevelIndex);
        }

        /// <summary>
        /// True when a level is being played and the scene is its own.
        /// </summary>
        private static bool IsActualLevelScene(string sceneName)
        {
            PackConfigManager packConfig = PackConfigManager.Instance;
            return packConfig.ActualPackIndex >= 0 && packConfig.ActualLevelIndex >= 0 && packConfig.GetActualLevel().LevelSceneName == sceneName;
        }
    }
}
