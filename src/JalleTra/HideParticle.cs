/*
 * Stops the particle system on one gameplay object or on every member of a named group, chosen by
 * IsGroupAction. Each system found is stopped, kept from starting on awake, and has its emission
 * turned off; HideImmediatly also clears particles already alive. The result reports whether every
 * target reached had a particle system. A missing one fails at once in single mode, but in group
 * mode the loop carries on. For a group of three where only the second lacks a ParticleSystem, the
 * first and third are stopped and Invoke returns false.
 */
using System.Xml.Serialization;
using JalleTra.ComponentBase;
using JalleTra.Minigame;
using JalleTra.Serialization;
using JalleTra.StateMachine;
using UnityEngine;

namespace JalleTra {
	[System.Serializable]
	public class HideParticle : GameplayAction	{


		[SerializeField]
		public GameplayObject ActionObject;
        [SerializeField]
        public bool IsGroupAction;
        [SerializeField]
        public string GroupName;
        [SerializeField]
        public bool HideImmediatly;
        [SerializeField]
        public GroupManager LevelGroupManager;
						
		
						
		public HideParticle  (
		) : base () {
      
	    }
		  
        
        /**
         * Invokes the action that this gameplay model holds reference to.
         * @return Returns true if the action was successfully completed, false otherwise.
         **/
        public override bool Invoke()
        {
            ParticleSystem particleSystem = null;
            // Starts true, so an unset single target, or a group with no live members, counts as
            // success.
            bool allMembersHaveParticles = true;
            if (!IsGroupAction)
            {
                if (ActionObject != null && !ActionObject.Equals(null))
                {
                    Debug.Log("ACTION! Hide particle: " + ActionObject.ID.Name);
                    particleSystem = ActionObject.gameObject.GetComponent<ParticleSystem>();
                    if (particleSystem != null && !particleSystem.Equals(null))
                    {
                        // Passing true stops child particle systems as well.
                        particleSystem.Stop(true);
                        // Turned off so the system does not start by itself when the object wakes
                        // again.
                        particleSystem.playOnAwake = false;
                        particleSystem.enableEmission = false;
                        // Without Clear, particles already emitted play out their lifetime on
                        // screen.
                        if (HideImmediatly)
                        {
                            particleSystem.Clear();
                        }
                    }
                    else
                    {
                        // Single mode fails straight away when the object has no ParticleSystem.
                        return false;
                    }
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
                            Debug.Log("ACTION! Hide particle: " + currentObject.ID.Name);
                            particleSystem = currentObject.gameObject.GetComponent<ParticleSystem>();
                            if (particleSystem != null && !particleSystem.Equals(null))
                            {
                                particleSystem.Stop(true);
                                particleSystem.playOnAwake = false;
                                particleSystem.enableEmission = false;
                                if (HideImmediatly)
                                {
                                    particleSystem.Clear();
                                }
                            }
                            else
                            {
                                // A member lacking a ParticleSystem reports failure once every
                                // other member is stopped.
                                allMembersHaveParticles = false;
                            }
                        }
                    }
            }
            return allMembersHaveParticles;
        }
	}
	
} // JalleTra namespace
