using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Enum определяет состояние уровня, на котором находится происходит переход. Нужно чтобы добавить в анимацию выполнения действия перехода.
    /// Например на главном экране - появление планки выкупа, или в ощончании игры - отображения замка приложения, секртной комнаты.
    /// </summary>
    [System.Serializable]
    public enum GameTransitionState
    {
        /// <summary>
        /// Where a transition starts, so its animation can add extras such as the main-screen
        /// purchase bar or end-of-game lock display.
        /// </summary>
        OnLevel, 
        MainMenu,
        GameFinish
    }
}
