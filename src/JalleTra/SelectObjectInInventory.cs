using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class SelectObjectInInventory : GameplayAction
	{


        [SerializeField]
		public InventoryObject ActionObject;

						
		
						
		public SelectObjectInInventory  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
            if (ActionObject != null && !ActionObject.Equals(null))
            {
                Debug.Log("ACTION! Select object in inventory: " + ActionObject.ID.Name);
                // Only sets the flag; any other selection is not cleared here.
                ActionObject.IsSelected = true;
            }

            return true;
        }
        

	}
	
} // JalleTra namespace
