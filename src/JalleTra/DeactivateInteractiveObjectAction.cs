/*
 * Deactivates either one interactive object or every member of a named group, switching on
 * IsGroupAction. The single target must be an InteractiveObject, while group members are handled
 * as plain GameplayObjects. The group is resolved through LevelGroupManager on each call, and
 * Invoke returns true whether or not anything was deactivated.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class DeactivateInteractiveObjectAction : GameplayAction	{



        [SerializeField]
        public InteractiveObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public GroupManager LevelGroupManager;

						
		
						
		public DeactivateInteractiveObjectAction  (
		) : base () {

	    }


        public override bool Invoke()
        {
            if (!IsGroupAction)
            {
                // Both checks are needed, because Equals(null) also catches an object Unity has
                // already destroyed.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Deactivate object: " + ActionObject.ID.Name);
                    ActionObject.DeactivateObject();
                }
            }
            else
            {
                // ActionObject is ignored in group mode.
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {
                    GameplayObject currentObject = group.Members[d];
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Deactivate object: " + currentObject.ID.Name);
                        currentObject.DeactivateObject();
                    }
                }
            }
            
            return true;
        }
	}
} // JalleTra namespace
