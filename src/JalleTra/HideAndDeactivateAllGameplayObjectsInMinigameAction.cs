/*
 * Clears both IsVisible and IsActive on every gameplay object the referenced minigame returns,
 * doing the work of the hide-all and deactivate-all actions in one pass. Null or destroyed entries
 * are skipped. Minigame must be assigned since its ID is logged first, and Invoke always returns
 * true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideAndDeactivateAllGameplayObjectsInMinigameAction : GameplayAction	{



        [SerializeField]
        public Minigame.Minigame Minigame;

						
		
						
		public HideAndDeactivateAllGameplayObjectsInMinigameAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! HideAndDeactivateAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                if (gameplayObject != null && !gameplayObject.Equals(null))
                {
                    gameplayObject.IsVisible = false;
                    gameplayObject.IsActive = false;
                }
            }
            return true;
        }
	}
} // JalleTra namespace
