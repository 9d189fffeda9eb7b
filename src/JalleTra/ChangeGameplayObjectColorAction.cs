using JalleTra.Minigame;
namespace JalleTra
{
	[System.Serializable]
	public class ChangeGameplayObjectColorAction : GameplayAction
	{
		[UnityEngine.SerializeField]
		public GameplayObject ActionObject;
		[UnityEngine.SerializeField]
		public UnityEngine.Color Colour;

		/// <summary>
		/// Tints the object's widget with Colour and reports success; ActionObject must be set.
		/// </summary>
		public override bool Invoke()
		{
			UnityEngine.Debug.Log("ACTION! Change color: " + this.ActionObject.ID.Name);
			this.ActionObject.GetComponent<UIWidget>().color = this.Colour;
			return true;
		}
	}
}
