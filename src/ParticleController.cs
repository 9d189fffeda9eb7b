/*
 * Sets a particle system's sorting order from a chosen layer and decides what happens when the
 * object is disabled. By default the object is destroyed. Otherwise, if hideWhenDisable is set,
 * the particles are stopped and cleared.
 */
using UnityEngine;
using JalleTra;

public class ParticleController : MonoBehaviour
{
	/// <summary>
	/// The sorting order is the enum's position: baseLayer is 0 and UILayer is 8.
	/// </summary>
	public enum LayerPosition
	{
		baseLayer,
		baseLayerHigher,
		baseLayerTheHighest,
		popUpLayer,
		popUpLayerHigher,
		popUpLayerTheHighest,
		inventoryLayer,
		inventoryLayerHigher,
		UILayer
	}

	public bool hideWhenDisable;
	[SerializeField]
	private LayerPosition currentLayer = LayerPosition.baseLayerHigher; 
	public bool removeWhenDisable = true;

	void Awake ()
	{
		ParticleSystem particleSystemController = base.gameObject.GetComponent<ParticleSystem>();
		// Requires a ParticleSystem and a Renderer on the same object.
		particleSystemController.GetComponent<Renderer>().sortingOrder = (int)currentLayer;
	}

	void OnDisable() 
	{
		ParticleSystem particleSystemController = base.gameObject.GetComponent<ParticleSystem>();
		if(removeWhenDisable)
		{
			Destroy(base.gameObject);
		}
		else {
			// With both flags off, disabling leaves the particle system untouched.
			if(hideWhenDisable)
			{
				particleSystemController.Stop(true);
				particleSystemController.playOnAwake = false;
				particleSystemController.enableEmission = false;
				
				particleSystemController.Clear();

			}
		}
	}
}
