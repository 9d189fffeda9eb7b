using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class PauseResumeAnimationAction : GameplayAction {



		[SerializeField]
		public GameplayObject ActionObject;
		

						
		
						
		public PauseResumeAnimationAction  (
		) : base () {
      
	    }

	  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
        	
            // A missing object or one without animation is treated as success, so the chain
            // continues.
            if (ActionObject == null || ActionObject.Equals(null) ||
                ActionObject.HasAnimationComponent == false)
            {
                return true;
            }
        
            Animation anim = ActionObject.GetComponent<Animation>();
            Debug.Log(string.Format("ACTION! PauseResumeAnimationAction: {0} : {1}", ActionObject.ID.Name, anim.clip != null ? anim.clip.name : string.Empty));
            //pause animation
            foreach (AnimationState state in anim)
            {
                // Toggles every state, so one call pauses and the next resumes; states that were
                // already disabled become enabled.
                state.enabled = !state.enabled;
            }
            
            return true;
        }
        

	}
	
} // JalleTra namespace
