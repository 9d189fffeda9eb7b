/*
 * Tracks level progress across packs of levels. On first access to Instance it loads the GamePacks
 * object from user settings. It then flattens every pack's levels into one list, whose positions
 * serve as full indexes. It keeps the selected pack and level indexes and changes level states
 * when a level is completed or a pack is unlocked, writing the GamePacks object back to user
 * settings. Conversions between a full index and a pack plus local level index walk the packs in
 * order, subtracting each pack's level count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalleTra
{
	public class PackConfigManager : MonoSingleton
	{
		private static PackConfigManager m_Instance = null;
		
		/// <summary>
		/// Creates the instance lazily and runs Init once after a successful creation; if creation
		/// fails it logs and returns null, and the next access tries again.
		/// </summary>
		public static PackConfigManager Instance
		{
			get
			{
				if (m_Instance == null )
				{
					m_Instance = (PackConfigManager) InitSingleton( typeof( PackConfigManager ) );
					if ( m_Instance == null )
						Debug.LogError( "Problem during the creation of " + typeof( PackConfigManager ).ToString() );
					else
						m_Instance.Init();
				}
		
				return m_Instance;
			}
		}	
		List<object> configPackList;
		
		/// <summary>
		/// Refers to the same list object as gamePacks.Packs, so state changes made through
		/// packList are what SaveInformation stores.
		/// </summary>
		List<GamePack> packList;
		/// <summary>
		/// Holds every level in pack order, built once in Init; with packs of 3 and 2 levels, full
		/// index 3 is pack 1, level 0.
		/// </summary>
		List<GameLevel> levelList;
		    
		GamePacks gamePacks;
		
		/// <summary>
		/// A value of -1 means nothing is selected, and the guards below reject negative indexes.
		/// </summary>
		int actualPack;
		int actualLevel;
		
		public int ActualPackIndex
		{
			get
			{
				return actualPack;
			}
			// Any negative value is stored as -1; values are not checked against the pack count.
			set
			{
				actualPack = value;
				if (actualPack < 0)
					actualPack = -1;
			}
		}
		
		public int ActualLevelIndex
		{
			get
			{
				return actualLevel;
			}
			// The raw value is saved to UserData before clamping, so setting -5 saves -5 while
			// actualLevel becomes -1.
			set
			{
				actualLevel            = value;
				UserData data          = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
				data.SavedLevelIndex   = value;
				SettingsSystem.UserSettings.Set(data);
				if (actualLevel < 0)
					actualLevel = -1;
			}
		}
		
		AppSettings appSettings { get; set; }
		
		protected override void Init()
		{
			gamePacks = (GamePacks) SettingsSystem.UserSettings.Get( typeof(GamePacks) );
			
			packList  = gamePacks.Packs;
			
			Debug.Log(":: PackConfigManager :: Init :: Pack count: " + GetPacksCount());
			
			levelList = new List<GameLevel>();
			for (int i = 0; i < packList.Count; i++)
				for (int j = 0; j < packList[i].GetLevelsCount(); j++)
					levelList.Add(packList[i].GetLevelByIndex(j));
			
			// Init leaves no pack or level selected.
			actualPack  = -1;
			actualLevel = -1;
			
			DontDestroyOnLoad(gameObject);
		}

		public void OnRestoreCompleted()
		{
			Debug.Log (":: PackConfigManager :: OnRestoreCompleted :: Restore complete");
			// Sets the isRestored flag in application settings and stores it.
			appSettings = (AppSettings) SettingsSystem.ApplicationSettings.Get( typeof(AppSettings) );
			appSettings.isRestored = true;
			SettingsSystem.ApplicationSettings.Set( appSettings );
		}

		public void OnRestoreFailed()
		{
			Debug.Log (":: PackConfigManager :: OnRestoreCompleted :: Restore failed");
		}
		
		public void SaveInformation()
		{
			SettingsSystem.UserSettings.Set(gamePacks);
		}
		
		/// <summary>
		/// Marks the selected level complete and opens the next one, either the next level in the
		/// same pack or level 0 of the next pack.
		/// </summary>
		public void CompleteLevel()
		{
			if (actualPack < 0 || actualLevel < 0)
			{
				Debug.Log("Error: not correct indexes");
				return;
			}
			
			if (actualLevel == packList[actualPack].GetLevelsCount() - 1)
			{
				// In the last pack, or when the next pack has no levels, the level is only marked
				// complete, and settings are saved only if its state changed.
				if ((actualPack == (packList.Count - 1)) || packList[actualPack + 1].GetLevelsCount() == 0)
				{
					if (packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState != LevelState.Level_Complete)
					{
						packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
						SaveInformation();
					}
					return;
				}
				// A locked next pack is handled the same way, so its first level stays as it is
				// until UnlockPack runs.
				if (!packList[actualPack + 1].IsPackOpen)
				{
					if (packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState != LevelState.Level_Complete)
					{
						packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
						SaveInformation();
					}
					return;
				}
				packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
				// Only levels that are neither complete nor open are set to open, so a finished
				// level is never moved back to open.
				if (packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState != LevelState.Level_Complete &&
					packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState != LevelState.Level_Open             )
				{
					packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState = LevelState.Level_Open;
				}
				SaveInformation();
				return;
			}
			packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
			if (packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState != LevelState.Level_Complete &&
				packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState != LevelState.Level_Open)
			{
				packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState = LevelState.Level_Open;
			}
			SaveInformation();
			return;
		}
		
		public List<GameLevel> GetFullLevelList()
		{
			return levelList;
		}
		
		public GamePack GetPackByIndex(int index)
		{
			return packList[index];
		}
		
		public GamePack GetActualPack()
		{
			if (actualPack < 0)
			{
				Debug.Log("Actual pack index < 0");
				return null;
			}
			if (actualPack >= packList.Count)
			{
				Debug.Log("Actual pack index > packs cound");
				return null;
			}
			
			return packList[actualPack];
		}
		
		/// <summary>
		/// With pack sizes 3 and 2, full index 4 becomes 1 after pack 0; since 2 &gt; 1 this
		/// returns pack 1. Any index past the end falls back to pack 0.
		/// </summary>
		public GamePack GetPackByFullIndex(int fullIndex)
		{
			for (int i = 0; i < packList.Count; i++)
			{
				if (packList[i].GetLevelsCount() <= fullIndex)
				{
					fullIndex -= packList[i].GetLevelsCount();
					continue;
				}
				return packList[i];
			}
			return packList[0];
		}
		
		public GameLevel GetActualLevel()
		{
			if (actualPack < 0 || actualLevel < 0)
			{
				Debug.Log("Actual index < 0");
				return null;
			}
			
			return packList[actualPack].GetLevelByIndex(actualLevel);
		}
		
		public GameLevel GetLevelByIndex(int index)
		{
			if (index < 0)
			{
				Debug.Log("Index < 0");
				return null;
			}
			
			return levelList[index];
		}
		
		/// <summary>
		/// Returns the highest local index whose level is open, or 0 if none is open; it needs a
		/// selected pack.
		/// </summary>
		public int GetLastOpenedLevelIndex()
		{
			int _index = 0;
			for (int i = 0; i < GetActualPack().GetLevelsCount(); i++)
				if (GetActualPack().GetLevelByIndex(i).CurrentLevelState == LevelState.Level_Open)
					_index = i;
			return _index;
		}
		
		public int GetLastCompletedLevelIndex()
		{
			int _index = 0;
			for (int i = 0; i < GetActualPack().GetLevelsCount(); i++)
				if (GetActualPack().GetLevelByIndex(i).CurrentLevelState == LevelState.Level_Complete)
					_index = i;
			return _index;
		}
		
		/// <summary>
		/// Scans from the end; a result of 0 means either that level 0 is the last completed level
		/// or that no level is complete.
		/// </summary>
		public int GetLastCompletedFullLevelIndex()
		{
			for (int i = levelList.Count - 1; i >= 0; i--)
				if (levelList[i].CurrentLevelState == LevelState.Level_Complete)
					return i;
			return 0;
		}
		
		/// <summary>
		/// Adds the level counts of earlier packs to the local index, so (1, 1) with pack sizes 3
		/// and 2 gives 4.
		/// </summary>
		public int GetFullIndex(int localPackIndex, int localLevelIndex)
		{
			int _index = 0;
			for (int i = 0; i < localPackIndex; i++)
				_index += packList[i].GetLevelsCount();
			
			_index += localLevelIndex;
			
			return _index;
		}
		
		public int GetFullIndexBySceneName(string LevelName)
		{
			for (int i = 0; i < levelList.Count; i++)
				if (levelList[i].LevelSceneName.Equals(LevelName))
					return i;
			
			Debug.Log("Level was not found");
			
			// The fallback of 0 cannot be told apart from a match on the first level.
			return 0;
		}
		
		/// <summary>
		/// Sets only the level index, through the persisting setter; pair it with
		/// SetActualPackByFullIndex. An out-of-range index leaves both indexes unchanged.
		/// </summary>
		public void SetActualIndexByFull(int fullIndex)
		{
			for (int i = 0; i < packList.Count; i++)
			{
				if (packList[i].GetLevelsCount() <= fullIndex)
				{
					fullIndex -= packList[i].GetLevelsCount();
					continue;
				}
				else
				{
					ActualLevelIndex = fullIndex;
					break;
				}
			}
		}
		
		public void SetActualPackByFullIndex(int fullIndex)
		{
			for (int i = 0; i < packList.Count; i++)
			{
				if (packList[i].GetLevelsCount() <= fullIndex)
				{
					fullIndex -= packList[i].GetLevelsCount();
					continue;
				}
				else
				{
					ActualPackIndex = i;
					break;
				}
			}
		}
		
		public int GetPackIndexByFullIndex(int fullIndex)
		{
			for (int i = 0; i < packList.Count; i++)
			{
				if (packList[i].GetLevelsCount() <= fullIndex)
				{
					fullIndex -= packList[i].GetLevelsCount();
					continue;
				}
				return i;
			}
			return 0;
		}
		
		public int GetLevelIndexByFullIndex(int fullIndex)
		{
			for (int i = 0; i < packList.Count; i++)
			{
				if (packList[i].GetLevelsCount() <= fullIndex)
				{
					fullIndex -= packList[i].GetLevelsCount();
					continue;
				}
				return fullIndex;
			}
			return 0;
		}
		
		/// <summary>
		/// Returns -1 when the packs are not loaded, which callers must not use as a count.
		/// </summary>
		public int GetPacksCount()
		{
			if (packList != null)
				return packList.Count;
			
			Debug.Log("Packs was not loaded");
			return -1;
		}
		
		/// <summary>
		/// Maps purchase IDs to pack indexes 1 through 4; any other value does nothing.
		/// </summary>
		public void UnlockPack(PurchaseIDType purchaseType)
		{
			switch(purchaseType)
			{
			case PurchaseIDType.Pack1:
				UnlockPack(1);
				break;
			case PurchaseIDType.Pack2:
				UnlockPack(2);
				break;
			case PurchaseIDType.Pack3:
				UnlockPack(3);
				break;
			case PurchaseIDType.Pack4:
				UnlockPack(4);
				break;
			}
		}

		public void UnlockPack(int packIndex)
		{
			// Reopening an already open pack changes nothing and skips the save.
			if (packList[packIndex].IsPackOpen == true)
				return;
			
			packList[packIndex].IsPackOpen = true;
			
			for(int j = 0; j < packList[packIndex].GetLevelsCount(); j++)
			{
				// Only levels in the unknown state change: level 0 becomes open and the others
				// become closed. Levels already opened or completed keep their state.
				if(j == 0)
				{
					if(packList[packIndex].GetLevelByIndex(j).CurrentLevelState == LevelState.Level_UnKnown)
						packList[packIndex].GetLevelByIndex(j).CurrentLevelState = LevelState.Level_Open;
				}
				else
				{
					if(packList[packIndex].GetLevelByIndex(j).CurrentLevelState == LevelState.Level_UnKnown)
						packList[packIndex].GetLevelByIndex(j).CurrentLevelState = LevelState.Level_Close;
				}
			}
			SaveInformation();
		}
		
	}
}
