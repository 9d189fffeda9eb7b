/*
 * Fixes the NGUI root height for a design size of baseWidth by baseHeight, then refreshes the
 * start panel so it lays out at the new size straight away.
 */
using UnityEngine;
using JalleTra;

public class UIProportionController : MonoBehaviour 
{
	public enum ResolutionType {
		resolutionByWidthHeight,
		resolutionByWidthOnly
	}
	public ResolutionType currentUIResolution;

	public UIPanel startPanel;

	public float baseWidth = 960.0f;
	public float baseHeight = 640.0f;

	void Awake() 
	{
		UIRoot uiRoot = base.gameObject.GetComponent<UIRoot>();
		
		uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
		if(currentUIResolution == ResolutionType.resolutionByWidthHeight)
		{
			SetResolutionByWidthHeight(uiRoot);
		}
		else
			SetResolutionByWidthOnly(uiRoot);
		
		if(startPanel != null)
		{
			startPanel.Update();
		}
			
	}
	
	void SetResolutionByWidthHeight(UIRoot root)
	{
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		root.manualHeight = (int)baseHeight;
		root.maximumHeight = (int)baseHeight;
		root.minimumHeight = (int)baseHeight;
		// Screens narrower than the design ratio (960/640 = 1.5) get a taller virtual height so
		// the full width fits. For example, 1024×768 gives 768/1024 × 960 = 720. A 1136×640 screen
		// is wider than 1.5, so it keeps 640.
		if((float)Screen.width / (float)Screen.height < baseWidth / baseHeight)
		{
			float height = ((float)Screen.height / (float)Screen.width) * baseWidth;
			root.manualHeight = (int)height;
		}
	}

	void SetResolutionByWidthOnly(UIRoot root)
	{
		// Height always follows the screen ratio at a fixed width. For example, 1136×640 gives
		// 0.5634 × 960 = 540.8, which is truncated to 540.
		float height = ((float)Screen.height / (float)Screen.width) * baseWidth;
		root.manualHeight = (int)height;
	}
}
