/*
 * Sets the rotation of either one configured object or every member of a named group to the same
 * absolute angle, chosen by IsGroupAction. In group mode ActionObject is ignored, and the group is
 * fetched from LevelGroupManager on each Invoke. Invoke always returns true, even when no object
 * was touched.
 */
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ChangeGameplayObjectRotationToAction : GameplayAction {



		[SerializeField]
		public GameplayObject ActionObject;
		[SerializeField]
		public int RotationDegrees;
		[SerializeField]
		public bool IsGroupAction;
		[SerializeField]
		public string GroupName;
		[SerializeField]
		public GroupManager LevelGroupManager;

						
		
						
		public ChangeGameplayObjectRotationToAction  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
            if (!IsGroupAction)
            {
                // The Equals(null) check also skips objects Unity has destroyed, which compare
                // equal to null.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Change rotation to: " + ActionObject.ID.Name);
                    // The change is absolute: a Rotation of 90 with RotationDegrees 45 gives 45,
                    // unlike the relative rotate-by action.
                    ActionObject.Rotation = RotationDegrees;
                }
            }
            else
            {
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {
                    GameplayObject currentObject = group.Members[d];
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Change rotation to: " + currentObject.ID.Name);
                        currentObject.Rotation = RotationDegrees;
                    }
                }
            }
            return true;
        }
        

	}
	
} // JalleTra namespace
