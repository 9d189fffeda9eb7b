/*
 * Sets the sorting order of this object's UIPanel, or if it has none, of its particle system's
 * renderer, to the position of the selected LayerPosition, so baseLayer gives 0 and UILayer gives
 * 8.
 */
using UnityEngine;

public class UILayerController : MonoBehaviour {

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
	
	[SerializeField] private LayerPosition currentLayer;

	// Use this for initialization
	void Start () {
		UIPanel currentUIPanel = gameObject.GetComponent<UIPanel>();
		if(currentUIPanel != null && !currentUIPanel.Equals(null)){
			currentUIPanel.sortingOrder = (int)currentLayer;
		}else{ 
			ParticleSystem partSystem = gameObject.GetComponent<ParticleSystem>();
			partSystem.GetComponent<Renderer>().sortingOrder = (int)currentLayer;
		}
	}
}
