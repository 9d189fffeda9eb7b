/*
 * Takes an object out of the scene and puts an inventory object into the inventory, passing
 * data[0] to Inventory.AddObject as the scene GameObject. If either field is unset or destroyed,
 * nothing happens and true is returned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class RemoveObjectAndAddObjectToInventory : GameplayAction
	{

		[SerializeField]
		public InteractiveObject RemoveObject;
		[SerializeField]
		public InventoryObject AddObject;
        [SerializeField]
        public bool selectWhenFinish;
        [SerializeField]
        public bool needAnimation = true;

						
		
						
		public RemoveObjectAndAddObjectToInventory  (
		) : base () {
      
	    }

	    public override bool Invoke(object[] data)
        {
            if (RemoveObject == null || AddObject == null || RemoveObject.Equals(null) || AddObject.Equals(null))
            {
                return true;
            }
            Debug.Log(string.Format("ACTION! Remove {0} and add {1} to inventory: ", RemoveObject.ID.Name, AddObject.ID.Name));

			// Checked before Remove, so a full inventory leaves the scene object in place; the
			// false result reports the refusal.
			if(RemoveObject.gameObject.GetComponent<GameplayObject>() != null && Inventory.Instance.IsInventoryFull())
			{
				Inventory.Instance.ShowFullMentor();
				return false;
			}

            RemoveObject.Remove();

            // Both flags are set and a MoveHelper is ensured before the inventory receives the
            // object.
            AddObject.NeedAnimation = needAnimation;
            AddObject.selectWhenFinish = selectWhenFinish;
            if (AddObject.GetComponent<MoveHelper>() == null)
            {
				AddObject.gameObject.AddComponent<MoveHelper>();
			}

            GameObject sceneObj = (GameObject) data[0];
			Inventory.Instance.AddObject(AddObject, sceneObj);
            
            return true;
        }
        

	}
	
} // JalleTra namespace
