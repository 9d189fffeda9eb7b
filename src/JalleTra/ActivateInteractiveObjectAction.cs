/*
 * Activates either one interactive object or every member of a named group when invoked, and
 * returns true whichever path runs.
 */
using JalleTra.Minigame;

namespace JalleTra
{
    [System.Serializable]
    public class ActivateInteractiveObjectAction : GameplayAction
    {
        [UnityEngine.SerializeField]
        public InteractiveObject ActionObject;

        [UnityEngine.SerializeField]
        public bool IsGroupAction;

        [UnityEngine.SerializeField]
        public string GroupName;
        [UnityEngine.SerializeField]
        public GroupManager LevelGroupManager;

        public override bool Invoke()
        {
            if (!this.IsGroupAction)
            {
                // The Equals(null) test also catches a Unity object that has been destroyed while
                // this reference is still set.
                if (this.ActionObject != null && !this.ActionObject.Equals(null))
                {
                    UnityEngine.Debug.Log("ACTION! Activate object: " + this.ActionObject.ID.Name);
                    this.ActionObject.ActivateObject();
                }
            }
            else
            {
                // LevelGroupManager must be assigned, and the group that GetGroup returns is used
                // directly.
                var group = this.LevelGroupManager.GetGroup(this.GroupName);
                for (int i = 0; i < group.Members.Count; i++)
                {
                    var member = group.Members[i];
                    // Null or destroyed members are skipped, and the loop goes on to the rest of
                    // the group.
                    if (member != null && !member.Equals(null))
                    {
                        UnityEngine.Debug.Log("ACTION! Activate object: " + member.ID.Name);
                        member.ActivateObject();
                    }
                }
            }

            return true;
        }
    }
}
