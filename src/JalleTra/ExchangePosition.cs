/*
 * Swaps the positions of two gameplay objects, taking them from the caller's data array unless the
 * inspector fields name them. Each field that is set overrides its matching data entry on its own.
 * The method returns false when either object is still missing or destroyed; otherwise
 * GameplayObject.ExchangePosition does the swap.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class ExchangePosition : GameplayAction	{



        [SerializeField]
        public GameplayObject ActionObject1;
        [SerializeField]
        public GameplayObject ActionObject2;

						
		
						
		public ExchangePosition  (
		) : base () {

	    }






        public override bool Invoke(object[] data)
        {
            // data is indexed before the fields are checked, so it must hold at least two entries,
            // each a GameplayObject or null.
            GameplayObject obj1 = (GameplayObject)data[0];
            GameplayObject obj2 = (GameplayObject)data[1];

            if (ActionObject1 != null)
            {
                obj1 = ActionObject1;
            }
            if (ActionObject2 != null)
            {
                obj2 = ActionObject2;
            }

            if (obj1 == null || obj2 == null || obj1.Equals(null) || obj2.Equals(null))
            {
                return false;
            }

            Debug.Log(string.Format("ACTION! ExchangePosition: {0} <-> {1}", obj1.gameObject.name, obj2.gameObject.name));

            obj1.ExchangePosition(obj2);


            return true;
        }


    }
} // JalleTra namespace
