/*
 * Drives a left or right navigation button over a stack of locations. A tap pushes the location
 * that the current location's transition controller links for this side, when one is set, and
 * otherwise pops back. On each location switch, the button shows or hides itself from that
 * controller's flags. Without a controller, only the left button stays visible, and only outside
 * the root location. Ad state changes from GameManager reposition the button's bottom and top
 * anchors.
 */
using UnityEngine;

using JalleTra;

public class UIChangeLocationButtonController : MonoBehaviour 
{
	private LocationManager _locationManager;

    public enum ChangeLocationButtonType
    {
        LeftButton,
        RightButton
    }
    public ChangeLocationButtonType buttonType;

    private GameManager manager;

    public void Awake()
	{
		_locationManager = LocationManager.Instance;
		// Subscribed in Awake rather than OnEnable, so a hidden button still receives switch
		// events and can show itself again.
		_locationManager.OnSwitchLocationEvent += HandleOnSwitchLocationEvent;
	}
    void Start()
    {
        Init();
        // The initial visibility comes from the root location, not the current one.
        CheckLocationButtonState(_locationManager.rootLocation);
    }

    void OnEnable()
    {
        Init();
        // Init runs here as well as in Start because OnEnable is called before Start. The wasInit
        // flag keeps the ad subscription to a single handler.
        CheckAdDY();
    }

    public void OnDestroy()
	{
		if(_locationManager != null)
		{
			_locationManager.OnSwitchLocationEvent -= HandleOnSwitchLocationEvent;
		}

        if (manager != null && !manager.Equals(null))
        {
            manager.OnAdChanged -= CheckAdDY;
        }
	}

	public void OnClick()
	{
        Debug.Log("OnClick");
		if(_locationManager.currentLocation != null)
		{
			LocationTransitionController ltc = _locationManager.currentLocation.gameObject.GetComponent<LocationTransitionController>();
			
			if(ltc != null && buttonType == ChangeLocationButtonType.LeftButton &&
			   ltc.IsLeftButtonUsed() && ltc.GetLeftButtonTransition() != null)
			{
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				_locationManager.PushLocation(ltc.GetLeftButtonTransition().GetComponent<GameLocation>(), true, false);
				return;
			}
			
			if(ltc != null && buttonType == ChangeLocationButtonType.RightButton &&
			   ltc.IsRightButtonUsed() && ltc.GetRightButtonTransition() != null)
			{
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				_locationManager.PushLocation(ltc.GetRightButtonTransition().GetComponent<GameLocation>(), true, false);
				return;
			}
			
		}
		// Reached when there is no current location, no transition controller, or no usable link
		// for this side. The tap then goes back, without the tap sound.
		_locationManager.PopLocation();
	}
	
	private void HandleOnSwitchLocationEvent (Location location)
	{
	    LocationTransitionController ltc = location.gameObject.GetComponent<LocationTransitionController>();
	
        if(ltc != null)
        {
            CheckLocationButtonState(location);
        }
        else 
        {
            if(buttonType == ChangeLocationButtonType.RightButton)
            {
				this.gameObject.SetActive(false);
            }
			else
			{
				if(location.IsRoot)
				{
					gameObject.SetActive(false);
				}
				else if(!gameObject.activeSelf)
	            {
					this.gameObject.SetActive(true);
	            }
			}
        }
	}

	private void CheckLocationButtonState(Location location)
	{
		if(location == null)
		{
			return;
		}

        LocationTransitionController ltc = location.gameObject.GetComponent<LocationTransitionController>();

        if (ltc != null)
        {
            if (buttonType == ChangeLocationButtonType.LeftButton)
            {
                if (ltc.IsLeftButtonUsed())
                {
                    this.gameObject.SetActive(true);
                }
                else 
                {
                    this.gameObject.SetActive(false);
                }

            }
            if (buttonType == ChangeLocationButtonType.RightButton)
            {
                if (ltc.IsRightButtonUsed())
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
            
        }
        else
        {
            // Unlike the switch handler, a location without a transition controller hides both
            // buttons here.
            this.gameObject.SetActive(false);
        }
	}

    private void Init()
    {
        if (wasInit)
        {
            return;
        }
        manager = GameManager.Instance;
        manager.OnAdChanged += CheckAdDY;
        wasInit = true;
    }

    private void CheckAdDY()
    {
        UIWidget widget = this.gameObject.GetComponent<UIWidget>();
        UISprite background = widget.gameObject.GetComponentInChildren<UISprite>();
        if (GameManager.Instance.bIsAdsEnabled)
        {
            // The top anchor is placed one background height above the bottom. For example, a
            // background 60 high gives bottom 10 and top 70. The other branch sets the same
            // values, but only while the object is active.
            widget.bottomAnchor.absolute = 10;
            widget.topAnchor.absolute = widget.bottomAnchor.absolute + background.height;
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                widget.bottomAnchor.absolute = 10;
                widget.topAnchor.absolute = widget.bottomAnchor.absolute + background.height;
            }
        }
    }
    /// <summary>
    /// Guards Init so the OnAdChanged handler is attached once, although both Start and OnEnable
    /// call Init.
    /// </summary>
    private bool wasInit = false;
}
