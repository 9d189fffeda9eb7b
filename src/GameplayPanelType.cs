/*
 * Tags a panel object with a gameplay menu type chosen in the Inspector and exposes it read-only;
 * an unset field reads as Default.
 */
using UnityEngine;

public class GameplayPanelType : MonoBehaviour 
{
    public enum GameplayType
    {
        Default,
        GameplayOptionsMenu,
        BonusMenu,
        HelpMenu,
        HowToPlayMenu,
        ItemCollectionsStatus,
        MoreGamesMenu,
        RateMenu,
        WalkthroughsMenu
    }

    [SerializeField]
    private GameplayType _gameplayType;

    public GameplayType CurrentGameplayType
    {
        get
        {
            return _gameplayType;
        }
    }
}
