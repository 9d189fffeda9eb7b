/*
 * Activates the assigned TouchTonnelObject when invoked, skips it when it is unset or destroyed,
 * and reports success either way.
 */
using JalleTra.Minigame;
namespace JalleTra
{
	[System.Serializable]
	public class ActivateTouchTonnel : GameplayAction
	{
		[UnityEngine.SerializeField]
		public TouchTonnelObject ActionObject;

	    public override bool Invoke()
		{
			if (this.ActionObject != null && !this.ActionObject.Equals(null))
			{
				UnityEngine.Debug.Log("ACTION! Activate object: " + this.ActionObject.ID.Name);
				this.ActionObject.ActivateObject();
			}

			return true;
		}
	}
}
