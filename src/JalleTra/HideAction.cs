/*
 * Hides either one gameplay object or every member of a named group, chosen by IsGroupAction,
 * using each object's HideObject method. In group mode ActionObject is ignored, and the group is
 * looked up through LevelGroupManager on every Invoke. Invoke always returns true, including when
 * the target is unset.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideAction : GameplayAction	{


		[SerializeField]
		public GameplayObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public GroupManager LevelGroupManager;
						
		
						
		public HideAction  (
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
                // Equals(null) also filters out objects Unity has destroyed.
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Hide: " + ActionObject.ID.Name);
                    ActionObject.HideObject();
                }
            }
            else
            {
                Group group = LevelGroupManager.GetGroup(GroupName);
                for (int d = 0; d < group.Members.Count; d++)
                {
                    GameplayObject currentObject = group.Members[d];
                    // Null or destroyed members are skipped without stopping the loop, so the rest
                    // still get hidden.
                    if (currentObject != null && !currentObject.Equals(null))
                    {
                        Debug.Log("ACTION! Hide: " + currentObject.ID.Name);
                        currentObject.HideObject();
                    }
                }
            }
            
            return true;
        }
	}
	
} // JalleTra namespace
