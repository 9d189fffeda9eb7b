/*
 * Turns inverse touch handling off for the UI camera by clearing a static flag, so the change
 * applies globally rather than to one camera instance. Invoke always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class DeactivateInverseCameraTouches : GameplayAction	{

						
		
						
		public DeactivateInverseCameraTouches  (
		) : base () {

	    }


        public override bool Invoke()
        {
            Debug.Log("ACTION! Activate inverse touches on camera");

			UICamera.IsInverseTouchActive = false;
            
            return true;
        }
	}
} // JalleTra namespace
