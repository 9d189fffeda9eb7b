/*
 * Adds the assigned inventory object to the inventory when invoked, and first hands it the
 * animation and select-on-finish options. If the inventory is full, it shows the full mentor and
 * returns false. An unset object returns true and does nothing.
 */
using JalleTra.Minigame;
namespace JalleTra
{
	[System.Serializable]
	public class AddObjectToInventory : GameplayAction
	{
		[UnityEngine.SerializeField]
		public InventoryObject ActionObject;

		[UnityEngine.SerializeField]
		public bool selectWhenFinish;

		[UnityEngine.SerializeField]
		public bool needAnimation = true;

	    public override bool Invoke(object[] data)
		{
			if (this.ActionObject == null || this.ActionObject.Equals(null))
			{
			    return true;
			}

			UnityEngine.Debug.Log("ACTION! Add object to inventory: " + this.ActionObject.ID.Name);

			if (Inventory.Instance.IsInventoryFull())
			{
				Inventory.Instance.ShowFullMentor();
				return false;
			}

			this.ActionObject.NeedAnimation = this.needAnimation;
			this.ActionObject.selectWhenFinish = this.selectWhenFinish;

			if (this.ActionObject.GetComponent<MoveHelper>() == null)
			{
			    this.ActionObject.gameObject.AddComponent<MoveHelper>();
			}

            // data[0] must be the scene GameObject; Minigame passes its own gameObject here.
            var sceneObject = (UnityEngine.GameObject)data[0];
            Inventory.Instance.AddObject(this.ActionObject, sceneObject);
			return true;
		}
	}
}
