using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideMentor : GameplayAction {



		

						
		
						
		public HideMentor  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
            Debug.Log("Hide mentor");
            // Static call, so no object reference is needed and the action always returns true.
            MentorController.HideGameMentor();
            
            return true;
        }
        

	}
	
} // JalleTra namespace
