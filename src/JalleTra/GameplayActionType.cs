namespace JalleTra
{
    //! Gameplay actions.
    public enum GameplayActionType
    {
        /// <summary>
        /// Actions run in response to gameplay events. Null is first so a default value does
        /// nothing.
        /// </summary>
        Null,             //!< Empty action.
        RemoveObject,     //!< Remove an object from gameplay.
        ShowObject,       //!< Show hidden object.
        StartMinigame,    //!< Start minigame.
        ChangeLocation,   //!< Change the current location.
        ChangeLevel,      //!< Change the current level.
        ShowMessage,      //!< Show message window.
        AddObjectToInventory, //!< Add the object to the inventory.
        ActivateObject,   //!< Activate Game Object.
        DeactivateObject, //!< Deactivate Game Object.
        /// <summary>
        /// The last three change an object's position, rotation or color.
        /// </summary>
        ChangePosition,   // Модификация позиции объекта.
        ChangeRotation,   // Модификация вращения объекта.
        ChangeColor       // Модификация цвета объекта.
    }
}
