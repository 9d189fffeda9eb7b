/*
 * Runs a location's configured operations when it is entered or left. Activation and deactivation
 * set IsActive and then fire the matching LocationEvent. ProcessOperations invokes every matching
 * operation's action in list order, passing SelectedObject only for ExchangePosition. It then
 * removes matching once-only operations, so they never fire on later visits. Deactivating a popup
 * first deactivates each Minigame component found in its children.
 */
using System.Collections.Generic;
using JalleTra.Minigame;
using UnityEngine;

namespace JalleTra
{  
    public class GameLocation : Location
    {
        [SerializeField]
        private List<LocationOperation> operationsList = new List<LocationOperation>();

        public LocationOperation[] OperationsList
        {
            // ToArray returns a new array, so editing the returned array leaves the serialized
            // list unchanged.
            get { return operationsList.ToArray(); }
        }

        public override void ActivateLocation()
        {
            IsActive = true;
            ProcessOperations(LocationEvent.EnterLocation);
        }

        public override void DeactivateLocation()
        {
            if (IsPopup)
            {
                foreach (var m in gameObject.GetComponentsInChildren<JalleTra.Minigame.Minigame>())
                {
                    m.DeactivateLocation();
                }
            }
            IsActive = false;
            // Leave operations run after IsActive is already false.
            ProcessOperations(LocationEvent.LeaveLocation);
        }

        private void ProcessOperations(LocationEvent locationEvent)
        {
            for (var i = 0; i < operationsList.Count; i++)
            {
                var operation = operationsList[i];
                if (operation.LocationEvent == locationEvent)
                {
                    // For any other operation than ExchangePosition send the default  parameter to the Actions
                    var type = operation.LocationAction.GetType();
                    if (type == typeof(ExchangePosition))
                    {
                        InvokeAction(operation.LocationAction, new object[] {null, SelectedObject});
                    }
                    else
                    {
                        InvokeAction(operation.LocationAction);
                    }
                }
            }

            // Once-only removal is a separate pass that runs after every action has been invoked.
            // Walking backwards keeps RemoveAt from shifting indices not yet visited.
            for (var i = operationsList.Count - 1; i >= 0; i--)
            {
                var operation = operationsList[i];
                if (operation.LocationEvent == locationEvent && operation.IsOnlyOnce)
                {
                    operationsList.RemoveAt(i);
                }
            }
        }
    }
}
