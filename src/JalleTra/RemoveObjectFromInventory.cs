using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class RemoveObjectFromInventory : GameplayAction
	{

		[SerializeField]
		public InventoryObject ActionObject;

						
		
						
		public RemoveObjectFromInventory  (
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
                Debug.Log("ACTION! Remove object form inventory: " + ActionObject.ID.Name);
                // A missing or destroyed object is skipped, and the action still succeeds.
                Inventory.Instance.RemoveObject(ActionObject);
            }

            return true;
        }
        

	}
	
} // JalleTra namespace
