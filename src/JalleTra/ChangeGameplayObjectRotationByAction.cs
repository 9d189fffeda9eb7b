/*
 * Adds a fixed number of degrees to the rotation of either one configured object or every member
 * of a named group, chosen by IsGroupAction. In group mode ActionObject is ignored, and the group
 * is looked up through LevelGroupManager each time Invoke runs. Invoke always returns true, even
 * when nothing was rotated.
 */
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ChangeGameplayObjectRotationByAction : GameplayAction {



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

						
		
						
		public ChangeGameplayObjectRotationByAction  (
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
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Change rotation by: " + ActionObject.ID.Name);
                    // The change is relative: a Rotation of 90 with RotationDegrees 45 gives 135.
                    // This method does no wrapping at 360.
                    ActionObject.Rotation += RotationDegrees;
                    
                }
            }
            else
            {
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {
                    GameplayObject currentObject = group.Members[d];
                    // Unset or destroyed members are skipped, and the loop carries on with the
                    // rest.
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Change rotation by: " + currentObject.ID.Name);
                        currentObject.Rotation += RotationDegrees;
                    }
                }
            }
            return true;
        }
        

	}
	
} // JalleTra namespace
