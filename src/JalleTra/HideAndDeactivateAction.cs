/*
 * Hides and then deactivates either one gameplay object or every member of a named group, chosen
 * by IsGroupAction. Each target gets HideObject followed by DeactivateObject. In group mode
 * ActionObject is ignored, and the group is fetched from LevelGroupManager on each call. Invoke
 * always returns true.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideAndDeactivateAction : GameplayAction	{



		[SerializeField]
		public GameplayObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public GroupManager LevelGroupManager;
						
		
						
		public HideAndDeactivateAction  (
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
                    Debug.Log("ACTION! Hide & Deactivate: " + ActionObject.ID.Name);
                    // The single target and each group member get these two calls in the same
                    // order.
                    ActionObject.HideObject();
                    ActionObject.DeactivateObject();
                }
            }
            else
            {
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {
                    // These two log lines repeat on every pass of the loop, once per member.
                    Debug.Log("ActionGroup = " + group);
                    Debug.Log("ActionGroup.count = " + group.Members.Count);
                    GameplayObject currentObject = group.Members[d];
                    // Unset or destroyed members are skipped, and the loop carries on.
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Hide & Deactivate: " + currentObject.ID.Name);
                        currentObject.HideObject();
                        currentObject.DeactivateObject();
                    }
                }
            }
            
            return true;
        }
	}
	
} // JalleTra namespace
