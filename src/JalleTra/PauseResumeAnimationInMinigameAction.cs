/*
 * Toggles every animation state on each animated gameplay object in the referenced minigame, so
 * one call pauses and the next resumes. Objects that are null, destroyed or flagged as having no
 * animation component are skipped, and Invoke always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class PauseResumeAnimationInMinigameAction : GameplayAction	{



        [SerializeField]
        public Minigame.Minigame Minigame;

						
		
						
		public PauseResumeAnimationInMinigameAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! PauseResumeAnimationInMinigameAction: " + Minigame.ID.Name);
            foreach (GameplayObject gameplayObject in Minigame.GetGameplayObjects())
            {
                if (gameplayObject != null && !gameplayObject.Equals(null) && gameplayObject.HasAnimationComponent)
                {
                    Animation anim = gameplayObject.GetComponent<Animation>();
                    //pause animation
                    foreach (AnimationState state in anim)
                    {
                        // Flips each state: an enabled state becomes disabled, and invoking again
                        // enables it once more.
                        state.enabled = !state.enabled;
                    }
                }
            }
            return true;
        }
	}
} // JalleTra namespace
