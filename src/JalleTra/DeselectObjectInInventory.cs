using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class DeselectObjectInInventory : GameplayAction {



		

						
		
						
		public DeselectObjectInInventory  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
            Debug.Log("ACTION! Deselect object in inventory");
            // Reads the current selection from the Inventory singleton; with nothing selected the
            // action does nothing.
            InventoryObject selectedObject = Inventory.Instance.SelectedObject;
            // Equals(null) also catches a destroyed selected object.
            if (selectedObject != null && !selectedObject.Equals(null))
            {
                selectedObject.IsSelected = false;
            }
            
            return true;
        }
        

	}
	
} // JalleTra namespace
