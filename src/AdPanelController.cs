/*
 * Moves and shows or hides the banner background sprite to match the game manager's ad flag,
 * re-checking when enabled and whenever the manager raises OnAdChanged. Init is reached from both
 * OnEnable and Start, and the wasInit guard keeps the handler subscribed only once.
 */
using UnityEngine;
using JalleTra;
using System;

public class AdPanelController : MonoBehaviour
{
	public UISprite adBanerBG;
	private GameManager manager;
	private bool wasInit;
    void Start ()
	{
	    Init();
	}

	void OnEnable()
	{
		Init();
		UpdateAdState();
	}

	void OnDestroy()
	{
		// The handler is removed only if a manager was ever captured by Init.
		if(manager != null && !manager.Equals(null))
		{
			manager.OnAdChanged -= UpdateAdState;	
		}
	}
	
	void Init()
	{
		if(wasInit)
		{
			return;	
		}
		manager = GameManager.Instance;
		manager.OnAdChanged += UpdateAdState;
		wasInit = true;
	}
	
	void UpdateAdState()
	{
		// With ads on, the sprite is stretched between anchor offsets 98 and -3. With ads off, the
		// top offset drops to -1 and the anchors are recalculated before the sprite is disabled.
		if(manager.bIsAdsEnabled)
		{
			adBanerBG.topAnchor.absolute = 98;
			adBanerBG.bottomAnchor.absolute = -3;
			adBanerBG.enabled = true;
			adBanerBG.UpdateAnchors();
		}
		else
		{
			adBanerBG.topAnchor.absolute = -1;
			adBanerBG.bottomAnchor.absolute = -3;
			adBanerBG.UpdateAnchors();
			adBanerBG.enabled = false;
		}
	}

}
