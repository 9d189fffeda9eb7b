using System.Xml.Serialization;
using JalleTra.Math;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ChangeGameplayObjectPositionByAction : GameplayAction {



		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public Vector2i Position;
				
		
						
		public ChangeGameplayObjectPositionByAction  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {

            // The second check catches a destroyed Unity object, whose overloaded Equals(null) is
            // true while the reference itself is still non-null.
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Change position by: " + ActionObject.ID.Name);
                // Adds the offset to the current position, so invoking twice moves the object
                // twice, e.g. (2,3) plus (1,0) twice gives (4,3).
                ActionObject.Position += Position;
            }

            // Returns true even when no object is set, so a missing target never stops the action
            // chain.
            return true;
        }
        

	}
	
} // JalleTra namespace
