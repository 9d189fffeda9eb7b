using UnityEngine;

namespace JalleTra.UILogic
{
/// <summary>
/// Select level prefabs controller.
/// </summary>
public class SelectLevelPrefabsController : MonoBehaviour
{
	/// <summary>
	/// if we don't use animation, this array need for transformation
	/// </summary>
	[SerializeField]
	private GameObject[] prefabLevelList;
	/// <summary>
	/// if we use animation, this prefab is in left or right position near with other prefabs. if we press
	/// to move right button, this prefab came from right. if to left - on left
	/// </summary>
	[SerializeField]
	private GameObject additionalLevelPrefab;
	
	/// <summary>
	/// the minimum prefab position. when prefab came out of this border, we put another prefab on it or hide this
	/// </summary>
	[SerializeField]
	private float minXPosition = -250f;
	
	/// <summary>
	/// the maximum position of prefab
	/// </summary>
	[SerializeField]
	private float maxXPosition = 250f;
	
	/// <summary>
	/// Distance between the border prefabs. 
	/// </summary>
	[SerializeField]
	private float distanceBetweenPrefabs = 250f;
	
	/// <summary>
	/// The move time. How long prefab will move to next place
	/// </summary>
	[SerializeField]
	private float moveTime = 0.5f;
	
	/// <summary>
	/// Do we want to use animation?
	/// </summary>
	[SerializeField]
	private bool useAnimation;
	
	/// <summary>
	/// Time left - helpful to use with move animation
	/// </summary>
	private float leftTime;
	
	/// <summary>
	/// Current way, that prefab passed
	/// </summary>
	private float currentStep;
	
	/// <summary>
	/// If we want to move left?
	/// </summary>
	private bool isMoveLeft;
	
	/// <summary>
	/// If now move animation
	/// </summary>
	private bool isMove;
	
	/// <summary>
	/// Was we make init action. If not - we make it. if yes - we wont init again
	/// </summary>
	private bool wasInit;

	/// <summary>
	/// Number of level cards visible at once; the start index is capped so all of them have a
	/// level.
	/// </summary>
	private int activePrefabsCount = 3;

	/// <summary>
	/// Levels count. How many levels did we pack
	/// </summary>
	private int levelsCount;
	
	/// <summary>
	/// First prefab index
	/// </summary>
	private int startPrefabsIndex;
	
	/// <summary>
	/// Gets the start prefab index.
	/// </summary>
	/// <value>The start prefab index.</value>
	public int StartPrefabIndex
	{
		get { return startPrefabsIndex;}
	}

	/// <summary>
	/// Make init actions. Can coll not from Start function and fron SelectLevelMenuController template
	/// </summary>
	public void Start()
	{
		if(wasInit == true)
		{
			return;
		}
		
		startPrefabsIndex = PackConfigManager.Instance.GetLastCompletedFullLevelIndex();

		// A forced index from GameManager wins over the last completed level, and is used once.
		if(GameManager.Instance.forcedUIStartLevelIndex != -1)
		{
			startPrefabsIndex = GameManager.Instance.forcedUIStartLevelIndex;
		}

		// With 10 levels and start 8, one level follows, so start drops to 7.
		int countAfterLast = PackConfigManager.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex;
		if(countAfterLast < activePrefabsCount)
		{
			startPrefabsIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;

		}

		for(int i = 0; i < prefabLevelList.Length; ++i)
		{
			// Card i shows level start + i; the list needs enough levels for every card.
			LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
		}
		
		// Reset so the forced index applies to one screen opening only.
		GameManager.Instance.forcedUIStartLevelIndex = -1;
		
		wasInit = true;
	}

	/// <summary>
	/// Moves the prefabs to given side.
	/// </summary>
	/// <param name="nextLevelIndex">next level index. we start show levels from this index</param>
	/// <param name="bMoveToLeft">If set to <c>true</c> b move to left.</param>
	public void MovePrefabsToSide (int nextLevelIndex, bool bMoveToLeft)
	{
		// Clicks during a slide are ignored.
		if(isMove == true)
		{
			return;	
		}
		
		if(bMoveToLeft == true)
		{
			// With three visible cards, the view cannot move past the last three levels.
			if (startPrefabsIndex >= PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount)
			{
				return;
			}
			
			if(useAnimation == false)
			{
				for (int i = 0; i < prefabLevelList.Length; i++)
				{
					LoadLevelInformation (prefabLevelList[i], nextLevelIndex + i);
				}	
				startPrefabsIndex = nextLevelIndex;
				return;
			}
			
			// The extra card takes the level that enters on the right, two past the new start.
			LoadLevelInformation (additionalLevelPrefab, nextLevelIndex + 2);
			startPrefabsIndex = nextLevelIndex;
			
			// Placed one spacing beyond the last card so it slides into view.
			additionalLevelPrefab.transform.localPosition = prefabLevelList[prefabLevelList.Length - 1].transform.localPosition + Vector3.right * distanceBetweenPrefabs;
		}
		if(bMoveToLeft == false)
		{
			if (startPrefabsIndex == 0)
			{
				return;
			}

			if(useAnimation == false)
			{
				for (int i = 0; i < prefabLevelList.Length; i++)
				{
					LoadLevelInformation (prefabLevelList[i], nextLevelIndex + i);
				}	
				startPrefabsIndex = nextLevelIndex;
				return;
			}
			// Moving back, the extra card shows the new start and enters from the left.
			LoadLevelInformation (additionalLevelPrefab, nextLevelIndex);
			startPrefabsIndex = nextLevelIndex;
			
			additionalLevelPrefab.transform.localPosition = prefabLevelList[0].transform.localPosition + Vector3.left * (distanceBetweenPrefabs);
		}

		// Reached only when animating; Update performs the slide.
		leftTime = moveTime;
		isMoveLeft = bMoveToLeft;
		isMove = true;
	}

	
	
	void LoadLevelInformation(GameObject levelUIObject, int levelIndex)
	{
		levelUIObject.GetComponent<LevelUIClickController>().CurrentLevelIndex = levelIndex;
		
		LevelUIController levelUIController = levelUIObject.GetComponent<LevelUIController>();
		GameLevel level = PackConfigManager.Instance.GetFullLevelList()[levelIndex];
		
		switch (level.CurrentLevelState)  
		{
		// A level of a pack not bought yet shows locked, as the bonus menu sells it.
		case LevelState.Level_UnKnown:
		case LevelState.Level_Lock: levelUIController.SetItemState(UIScrollItemState.item_Lock); break;
		case LevelState.Level_Close: levelUIController.SetItemState(UIScrollItemState.item_Close); break;
		case LevelState.Level_Open: levelUIController.SetItemState(UIScrollItemState.item_Open); break;
		case LevelState.Level_Complete: levelUIController.SetItemState(UIScrollItemState.item_Complete); break;
		case LevelState.Level_Hidden: levelUIController.SetItemState(UIScrollItemState.item_Hidden); break;
		}
		
		levelUIController.SetBackgroundImage(level.LevelSceneName, true);
		levelUIController.SetItemCaption(Localization.Get(level.LevelName));
	}


	/// <summary>
	/// Move prefabs
	/// </summary>
	void Update()
	{
		if(isMove == false)
		{
			return;
		}
		
		// Each frame moves deltaTime/moveTime of the spacing: 0.5 s and 250 give 500 units per
		// second.
		currentStep = (Time.deltaTime / moveTime) * distanceBetweenPrefabs;
		
		leftTime -= Time.deltaTime;

		for(int i = 0; i < prefabLevelList.Length; i++)
		{
			if(isMoveLeft == true)
			{
				prefabLevelList[i].transform.localPosition += (Vector3.left * currentStep);
			}
			else
			{
				prefabLevelList[i].transform.localPosition += (Vector3.right * currentStep);
			}
		}
		
		if(isMoveLeft == true)
		{
			additionalLevelPrefab.transform.localPosition += (Vector3.left * currentStep);
		}
		else
		{
			additionalLevelPrefab.transform.localPosition += (Vector3.right * currentStep);
		}

		// Frame steps can overshoot; positions are reset below.
		if(leftTime <= 0f)
		{
			isMove = false;
			//now we check current list and change game objects into ot
			
			GameObject tmpGameObject;
			
			if(isMoveLeft == true)
			{
				// Cards rotate: the one leaving becomes the spare and the spare joins the row.
				tmpGameObject = prefabLevelList[0];
				
				for(int i = 0; i < prefabLevelList.Length - 1; ++i)
				{
					prefabLevelList[i] = prefabLevelList[i + 1];
				}
				prefabLevelList[prefabLevelList.Length - 1] = additionalLevelPrefab;
				
				additionalLevelPrefab = tmpGameObject;
			}
			else
			{
				tmpGameObject = prefabLevelList[prefabLevelList.Length - 1];
				
				for(int i = prefabLevelList.Length - 1; i > 0; --i)
				{
					prefabLevelList[i] = prefabLevelList[i - 1];
				}
				prefabLevelList[0] = additionalLevelPrefab;
				
				additionalLevelPrefab = tmpGameObject;
			}
			
			// Every card but the last is laid out from minXPosition one spacing apart; the last
			// goes to maxXPosition.
			Vector3 pos = prefabLevelList[0].transform.localPosition;
			pos.x = minXPosition;
			for(int i = 0; i < prefabLevelList.Length - 1; ++i)
			{
				prefabLevelList[i].transform.localPosition = pos ;
				pos.x += distanceBetweenPrefabs;
				
			}
			pos.x = maxXPosition;
			prefabLevelList[prefabLevelList.Length - 1].transform.localPosition = pos;
		}
		
	}
}
}
