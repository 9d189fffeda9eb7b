/*
 * Sets IsVisible to true on every gameplay object the referenced minigame returns, skipping null
 * or destroyed entries. It reverses the hide-all action without touching IsActive. Minigame must
 * be assigned because its ID is logged before the loop, and Invoke always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ShowAllGameplayObjectsInMinigameAction : GameplayAction	{



        [SerializeField]
        public Minigame.Minigame Minigame;

						
		
						
		public ShowAllGameplayObjectsInMinigameAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! ShowAllGameplayObjectsInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                if (gameplayObject != null && !gameplayObject.Equals(null))
                {
                    gameplayObject.IsVisible = true;
                }
            }
            return true;
        }
    }
} // JalleTra namespace
