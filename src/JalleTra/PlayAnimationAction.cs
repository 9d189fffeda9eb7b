/*
 * Plays a configured clip on one gameplay object, registering the clip on its Animation component
 * and first copying the three notify flags onto the object. An unset or destroyed ActionObject
 * makes this a no-op that returns true.
 */
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class PlayAnimationAction : GameplayAction {



		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public AnimationClip AnimationClip;

		[SerializeField]
		public bool AnimationNotifyEveryFrame;
		[SerializeField]
		public bool AnimationNotifyOnBeginFrame;
		[SerializeField]
		public bool AnimationNotifyOnEndFrame = true;
					
		
						
		public PlayAnimationAction  (
		) : base () {
      
	    }

	  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
        	
            if (ActionObject == null || ActionObject.Equals(null))
			{
				return true;
			}

			Debug.Log(string.Format("ACTION! PlayAnimationAction: {0} : {1}", ActionObject.ID.Name, AnimationClip.name));

			if (!ActionObject.HasAnimationComponent)
			{
				// Set before the Animation component is fetched below.
				ActionObject.HasAnimationComponent = true;
			}
            
		    Animation anim = ActionObject.GetComponent<Animation>();
		    anim.clip = AnimationClip;

			// Registered under the clip's own name, which is the name Play uses below.
			anim.AddClip(AnimationClip, AnimationClip.name);

			// The flags are copied before Play so they are in place when playback starts;
			// OnEndFrame defaults to true.
			ActionObject.AnimationNotifyEveryFrame = AnimationNotifyEveryFrame;
			ActionObject.AnimationNotifyOnBeginFrame = AnimationNotifyOnBeginFrame;
			ActionObject.AnimationNotifyOnEndFrame = AnimationNotifyOnEndFrame;

			anim.Play(AnimationClip.name);
            
            return true;
        }
        

	}
	
} // JalleTra namespace
