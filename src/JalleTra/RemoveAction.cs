/*
 * Removes either one interactive object or every member of a named group, chosen by IsGroupAction,
 * by calling each target's Remove method. The single target is typed InteractiveObject, while
 * group members are treated as GameplayObjects. In group mode ActionObject is ignored, and the
 * group is looked up through LevelGroupManager on each call. Invoke always returns true, even when
 * nothing was removed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using JalleTra.Serialization;
using UnityEngine;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.StateMachine;

namespace JalleTra {
	[System.Serializable]
	public class RemoveAction : GameplayAction {



		[SerializeField]
		public InteractiveObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public GroupManager LevelGroupManager;
						
		
						
		public RemoveAction  (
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
                // Equals(null) also catches an object Unity has already destroyed.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Remove: " + ActionObject.ID.Name);
                    ActionObject.Remove();
                }
            }
            else
            {
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {

                    GameplayObject currentObject = group.Members[d];
                    // Null or destroyed members are skipped, and the loop continues.
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Remove: " + currentObject.ID.Name);
                        currentObject.Remove();
                    }
                }
            }
            
            
            return true;
        }
	} // RemoveAction class	
} // JalleTra namespace
