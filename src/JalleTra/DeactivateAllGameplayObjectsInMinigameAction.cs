/*
 * Marks every gameplay object that the referenced minigame reports as inactive, skipping null or
 * destroyed entries. Minigame must be assigned, since its ID is read for logging before the loop.
 * Invoke always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class DeactivateAllGameplayObjectsInMinigameAction : GameplayAction	{



        [SerializeField]
        public Minigame.Minigame Minigame;

						
		
						
		public DeactivateAllGameplayObjectsInMinigameAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! DeactivateAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                if (gameplayObject != null && !gameplayObject.Equals(null))
                {
                    // Only the active flag changes; visibility is left as it was.
                    gameplayObject.IsActive = false;
                }
            }
            return true;
        }
	}
} // JalleTra namespace
