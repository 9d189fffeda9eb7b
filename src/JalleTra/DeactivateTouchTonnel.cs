/*
 * Deactivates the configured TouchTonnelObject through its own DeactivateObject method. An unset
 * or destroyed ActionObject makes the action a silent no-op, and Invoke returns true in every
 * case.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class DeactivateTouchTonnel : GameplayAction	{



        [SerializeField]
        public TouchTonnelObject ActionObject;

						
		
						
		public DeactivateTouchTonnel  (
		) : base () {

	    }


        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Deactivate object: " + ActionObject.ID.Name);
				ActionObject.DeactivateObject();
            }
            
            return true;
        }
	}
} // JalleTra namespace
