using System.Xml.Serialization;
using JalleTra.Math;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ChangeGameplayObjectPositionToAction : GameplayAction {



		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public Vector2i Position;
				
		
						
		public ChangeGameplayObjectPositionToAction  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {

            // The second check catches a destroyed Unity object that is not yet a null reference.
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Change position to: " + ActionObject.ID.Name);
                // Sets an absolute position, so repeated invocation leaves the object at the same
                // place.
                ActionObject.Position = Position;
            }
            // Returns true even when no object is set.
            return true;
        }
        

	}
	
} // JalleTra namespace
