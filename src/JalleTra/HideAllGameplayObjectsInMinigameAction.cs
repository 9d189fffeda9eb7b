/*
 * Sets IsVisible to false on every gameplay object the referenced minigame returns, skipping null
 * or destroyed entries. The objects stay active. Minigame must be assigned because its ID is
 * logged before the loop, and Invoke always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideAllGameplayObjectsInMinigameAction : GameplayAction {



        [SerializeField]
        public Minigame.Minigame Minigame;

						
		
						
		public HideAllGameplayObjectsInMinigameAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! HideAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                if (gameplayObject != null && !gameplayObject.Equals(null))
                {
                    gameplayObject.IsVisible = false;
                }
            }
            return true;
        }
	}
} // JalleTra namespace
