/*
 * Drives a single modal alert for purchases, loading and errors. SetAlertState records the new
 * state, fills the title sprite, caption and body text from localization keys, shows the alert and
 * requests the shared blackout. Closing releases the blackout and hides the object. A click
 * dismisses the alert in the purchased, error and internet-error states, loads the bonus menu
 * scene after a pack download error, and does nothing while loading.
 */
using UnityEngine;
using JalleTra;

namespace JalleTra.UILogic
{
	public class AlertUIController : MonoBehaviour 
	{
	    private const string strSignPurchased = "icon_correct";
	    private const string strSignError = "icon_error";
	
	    //---------------------------------------------------------------
	    [SerializeField]
	    private UILabel resultCaption;
	    [SerializeField]
		private UILabel text;
	    [SerializeField]
	    private UISprite titleBackground;
	
	    /// <summary>
	    /// The alert starts closed. OnClick reads this field to decide how a tap is handled.
	    /// </summary>
	    private UIMiniMenuState menuState = UIMiniMenuState.state_Close;
		
	    /// <summary>
	    /// SetPurchaseText reads this field, so it must be assigned before entering state_Purchased
	    /// to show the matching message.
	    /// </summary>
	    public PurchaseIDType purchaseType;

	    public void SetAlertState(UIMiniMenuState newState)
	    {
	        menuState = newState;
	        switch (menuState)
	        {
	            case UIMiniMenuState.state_Purchased:
	                titleBackground.spriteName = "alert_done";
	                this.titleBackground.enabled = true;
	                resultCaption.enabled = true;
	                resultCaption.text = Localization.Get("purchase_success");
	                SetPurchaseText();
					gameObject.SetActive(true);
	                // Every open state adds one to the blackout counter, and only state_Close
	                // takes one away, so opens and closes must be paired for the blackout to
	                // clear. Passing this object also moves the blackout sprite under the alert
	                // before it is enabled.
	                BlackoutController.SetEnableBlackout(true, this.gameObject);
	                break;
	            case UIMiniMenuState.state_Error:
	                titleBackground.spriteName = "alert_error";
	                this.titleBackground.enabled = true;
	                resultCaption.enabled = true;
	                this.resultCaption.text = Localization.Get("purchase_wrong");

	                this.text.text = string.Empty;
					gameObject.SetActive(true);
	                BlackoutController.SetEnableBlackout(true, this.gameObject);
	                break;
	            case UIMiniMenuState.state_Loading:
	                // Loading hides the title and caption and shows only the body text.
	                titleBackground.enabled = false;
	                this.resultCaption.enabled = false;
	                text.enabled = true;
	                this.text.text = Localization.Get("loading");
					gameObject.SetActive(true);
	                BlackoutController.SetEnableBlackout(true, this.gameObject);
	                break;
	            case UIMiniMenuState.state_InternetError:
	            case UIMiniMenuState.state_DownloadPackError:
	                titleBackground.spriteName = "alert_error";
	                this.titleBackground.enabled = true;
	                resultCaption.enabled = true;
	                // The two error states share one layout and differ only in the caption key.
	                resultCaption.text = Localization.Get(menuState == UIMiniMenuState.state_InternetError ? "internet_is_not_available" : "download_pack_error");

	                this.text.text = string.Empty;
					gameObject.SetActive(true);
	                BlackoutController.SetEnableBlackout(true, this.gameObject);
	                break;
	            case UIMiniMenuState.state_Close:
	                // The overload without a parent leaves the blackout sprite where it is, still
	                // a child of this alert's object.
	                BlackoutController.SetEnableBlackout(false);
	                this.gameObject.SetActive(false);
	                break;
	        }
	    }
	    private void SetPurchaseText()
	    {
	        switch (this.purchaseType)
	        {
	            case PurchaseIDType.Pack1:
	                this.text.text = Localization.Get("alert_you_just_bought_bonus_pack1");
	                break;
	            case PurchaseIDType.Pack2:
	                this.text.text = Localization.Get("alert_you_just_bought_bonus_pack2");
	                break;
	            case PurchaseIDType.Pack3:
	                this.text.text = Localization.Get("alert_you_just_bought_bonus_pack3");
	                break;
	            case PurchaseIDType.Pack4:
	                this.text.text = Localization.Get("alert_you_just_bought_bonus_pack4");
	                break;
	            case PurchaseIDType.RemoveAds:
	                this.text.text = Localization.Get("alert_remove_ads_purchased");
	                break;
	            case PurchaseIDType.AllPacks:
	                this.text.text = Localization.Get("alert_all_bonuses_purchased");
	                break;
	            case PurchaseIDType.AllPacks2:
	                this.text.text = Localization.Get("alert_all_bonuses_purchased");
	                break;
	            case PurchaseIDType.BuyItem:
	                this.text.text = Localization.Get("alert_all_items_purchased");
	                break;
	            // Purchase types not listed here clear the body text rather than keeping an older
	            // message.
	            default:
	                this.text.text = string.Empty;
	                break;
	        }
	    }

	    private void OnClick()
	    {
	       
	        if (this.menuState == UIMiniMenuState.state_Purchased || this.menuState == UIMiniMenuState.state_Error ||
	            this.menuState == UIMiniMenuState.state_InternetError)
	        {
                SetAlertState(UIMiniMenuState.state_Close);
	        }
            else if (this.menuState == UIMiniMenuState.state_DownloadPackError)
	        {
	            // Leaves by loading the bonus menu scene rather than through state_Close.
	            Application.LoadLevel("BonusMenu");
	        }
	    }


	}
}
