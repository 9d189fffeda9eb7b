/*
 * Saves and restores game state under persistentDataPath/SavedData, with one subfolder per kind of
 * data. Loading reads every XML file in a folder, matches it by ID to the loaded objects found
 * with Resources.FindObjectsOfTypeAll, restores the match, and destroys each object of that type
 * that had no file. Saving asks each object to write itself, except that objects tied to unwon
 * minigames go through SaveSavedState instead. Inventory loading runs in two stages: the ID list
 * first adds objects to the inventory, then per-object files restore them or remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using JalleTra;
using JalleTra.Minigame;

namespace JalleTra
{
	public class LevelSettingsHandler
	{	
		public LevelSettingsHandler()
		{			
		}

		public bool ProfileDataExists()
		{	
            // Only checks that the folder exists, not which files it holds.
            string path = Path.Combine(Application.persistentDataPath, "SavedData/Profile");
			if(Directory.Exists(path))
				return true;
			return false;
		}

		public bool CanHandleLevelDataForLevel(int levelIndex)
		{
			// True only when levelIndex matches the last opened level index reported by
			// PackConfigManager.
			if(PackConfigManager.Instance.GetLastOpenedLevelIndex() == levelIndex)
				return true;
			return false;
		}

		public void LoadProfileData()
		{
            string path = Path.Combine(Application.persistentDataPath, "SavedData/Profile");
			if(!Directory.Exists(path))
			{
				Debug.Log("path = "+path+" do not exist!");				
			}
		}

		public void LoadMinigamesData()
		{
            string path = Path.Combine(Application.persistentDataPath, "SavedData/Minigames");
			if(Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path,"*.xml",SearchOption.TopDirectoryOnly);
				
				// FindObjectsOfTypeAll also returns inactive objects, so hidden minigames take
				// part in the matching.
				List<Minigame.Minigame> listObjects = new List<Minigame.Minigame>((Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof(Minigame.Minigame)));
				
				List<Minigame.Minigame> wasRestored = new List<Minigame.Minigame>();

				for(int i = 0; i < files.Length; i++)
				{
					MinigameSerialization data = new MinigameSerialization();
					data.ReadFile(files[i]);
					
					for(int j = 0; j < listObjects.Count; j++)
					{
						// Each file restores the first object with its ID; a second file with the
						// same ID restores that same object again.
						if(listObjects[j].ID.ID == data.ID)
						{
							listObjects[j].Restore(data);
							wasRestored.Add(listObjects[j]);
							break;
						}
					}
				}
				
				for(int i = 0; i < wasRestored.Count; i++)
				{
					listObjects.Remove(wasRestored[i]);
				}
				
				// Whatever had no matching file is destroyed; e.g. files for IDs 3 and 5 with
				// objects 3, 5 and 7 destroy object 7. When the folder is missing, nothing is
				// destroyed.
				while(listObjects.Count > 0)
				{
					Object.Destroy(listObjects[0].gameObject);
					listObjects.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = "+path+" do not exist!");	
			}
		}

		public void LoadGameplayObjectData()
		{
            string path = Path.Combine(Application.persistentDataPath, "SavedData/GameplayObjects");
			if(Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path,"*.xml",SearchOption.TopDirectoryOnly);
				
				List<GameplayObject> listObjects = new List<GameplayObject>((GameplayObject[])Resources.FindObjectsOfTypeAll(typeof(GameplayObject)));
				
				List<GameplayObject> wasRestored = new List<GameplayObject>();
				// This is the same match, restore and destroy pass as for minigames, applied to
				// gameplay objects.
				for(int i = 0; i < files.Length; i++)
				{
					GameplayObjectSerialization data = new GameplayObjectSerialization();
					data.ReadFile(files[i]);
					
					for(int j = 0; j < listObjects.Count; j++)
					{
						if(listObjects[j].ID.ID == data.ID)
						{
							listObjects[j].Restore(data);
							wasRestored.Add(listObjects[j]);
							break;
						}
					}
				}
				
				for(int i = 0; i < wasRestored.Count; i++)
				{
					listObjects.Remove(wasRestored[i]);
				}
				
				while(listObjects.Count > 0)
				{
					Object.Destroy(listObjects[0].gameObject);
					listObjects.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = "+path+" do not exist!");				
			}
		}

		public void LoadInventoryData()
		{
            string path = Path.Combine(Application.persistentDataPath, "SavedData/Inventory");
			if(Directory.Exists(path))
			{
				InventorySerialization inventorySerialization = new InventorySerialization();
				// Reads the list written by SaveInventoryData; IDs with no matching inventory
				// object are skipped.
				inventorySerialization.ReadFile(path+Path.DirectorySeparatorChar+"InventoryList.xml");
				
				Inventory inventory = Inventory.Instance;
				
				InventoryObject[] objects = inventory.InventoryObjects;
				
				for(int i = 0; i < inventorySerialization.inventoryObjectsIds.Count; i++)
				{
					for(int j = 0; j < objects.Length; j++)
					{
						if(inventorySerialization.inventoryObjectsIds[i] == objects[j].ID.ID)
						{
							// Objects are added in saved order, once for each time their ID is
							// listed.
							inventory.AddObject(objects[j], null);
							break;
						}
					}
				}
			}
			else
			{
				Debug.Log("path = "+path+" do not exist!");				
			}

			// Runs even without the Inventory folder, so per-object files can still restore or
			// remove inventory objects.
			LoadInventoryObjectsData();
		}

		protected void LoadInventoryObjectsData()
		{
			List<InventoryObject> wasRestored = new List<InventoryObject>();
            string path = Path.Combine(Application.persistentDataPath, "SavedData/InventoryObjects");
			if(Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path,"*.xml",SearchOption.TopDirectoryOnly);
				
				List<InventoryObject> listObjects = new List<InventoryObject>((InventoryObject[])Resources.FindObjectsOfTypeAll(typeof(InventoryObject)));
				
				for(int i = 0; i < files.Length; i++)
				{
					InventoryObjectSerialization data = new InventoryObjectSerialization();
					data.ReadFile(files[i]);
					
					for(int j = 0; j < listObjects.Count; j++)
					{
						if(listObjects[j].ID.ID == data.ID)
						{
							listObjects[j].Restore(data);
							wasRestored.Add(listObjects[j]);
							break;
						}
					}
				}
				
				for(int i = 0; i < wasRestored.Count; i++)
				{
					listObjects.Remove(wasRestored[i]);
				}
				
				// Unmatched objects are removed from the inventory first, then destroyed.
				while(listObjects.Count > 0)
				{
					Inventory.Instance.RemoveObject(listObjects[0]);
					Object.Destroy(listObjects[0].gameObject);
					listObjects.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = "+path+" do not exist!");	
			}
		}

		public void SaveProfileData()
		{
		}

		public void SaveMinigameData()
		{
			Minigame.Minigame[] objects = (Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof(Minigame.Minigame));
			
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].Save();
			}
		}

		public void SaveGameplayObjectsData()
		{
			GameplayObject[] objects = (GameplayObject[])Resources.FindObjectsOfTypeAll(typeof(GameplayObject));		

			Debug.Log("objects count = "+objects.Length);			
			List<Minigame.Minigame> minigames = new List<Minigame.Minigame>((Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof(Minigame.Minigame)));
			List<int> idObjectsToPreventSaveData = new List<int>();
			// Every minigame not yet won has its win-rule objects saved through SaveSavedState and
			// their IDs set aside. For example, an unwon minigame with objects 10 and 11 keeps
			// both out of the regular Save below.
			for(int j = 0; j < minigames.Count; j++)
			{
				if(!minigames[j].IsWin)
				{
					GameplayObject[] gameplayObjects = minigames[j].WinRule.GetGameplayObjects();
					for(int i = 0; i < gameplayObjects.Length; i++)
					{
						gameplayObjects[i].SaveSavedState();
						idObjectsToPreventSaveData.Add(gameplayObjects[i].ID.ID);
					}
				}
			}

			for(int i = 0; i < objects.Length; i++)
			{
				// Objects from won minigames, or tied to none, take the regular Save.
				if(!idObjectsToPreventSaveData.Contains(objects[i].ID.ID)){
					objects[i].Save();
				}
				else{
					Debug.Log("equal ids");
				}
			}
		}

		public void SaveInventoryData()
		{
			// Only objects currently added to the inventory are listed, in the order
			// AddedInventoryObjects returns them.
			InventoryObject[] inventoryObjects = Inventory.Instance.AddedInventoryObjects;

			InventorySerialization inventoryList = new InventorySerialization();

			for(int i = 0; i < inventoryObjects.Length; i++)
			{
				inventoryList.inventoryObjectsIds.Add(inventoryObjects[i].ID.ID);
			}

            // WriteFile creates the Inventory folder when it is missing, taking everything before
            // the last '/' as its path.
            string path = Path.Combine(Application.persistentDataPath, "SavedData/Inventory/InventoryList.xml");
			inventoryList.WriteFile(path);
			
			// Per-object files are written after the list, so both stages of LoadInventoryData
			// have data.
			SaveInventoryObjectsData();
		}
		
		protected void SaveInventoryObjectsData()
		{
			// Saves every inventory object found, including ones not in the inventory, so loading
			// can restore their flags.
			InventoryObject[] objects = (InventoryObject[])Resources.FindObjectsOfTypeAll(typeof(InventoryObject));
			
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].Save();
			}
		}

		public void RemoveFilesOfContainingFolder(string pathFolder)
		{		
            // pathFolder is appended after SavedData/, e.g. Minigames gives
            // persistentDataPath/SavedData/Minigames.
            string path = Path.Combine(Application.persistentDataPath, "SavedData/" + pathFolder);
			if(Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path,"*.xml",SearchOption.TopDirectoryOnly);

				for(int i = 0; i < files.Length; i++)
				{
					File.Delete(files[i]);
				}

				// Directory.Delete is not recursive here, so any non-XML file or subfolder left
				// behind makes it throw.
				Directory.Delete(path);
			}
			else
			{
				Debug.Log("path = "+path+" do not exist!");				
			}
		}
	}
}
