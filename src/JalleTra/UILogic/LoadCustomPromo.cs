using System.Xml;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// Reads the promoted game from the feed that CustomPromotionSettings names.
    /// </summary>
    /// <remarks>
    /// The feed lists one promoted game per feature:
    /// &lt;promotions&gt;&lt;promotion feature="MoreGamesFirstFeature" url="..."/&gt;&lt;/promotions&gt;
    /// </remarks>
    public class LoadCustomPromo : MonoBehaviour
    {
        public CustomPromotion.FeatureType featureType;

        /// <summary>
        /// The promoted game's link for featureType; null until the feed is read.
        /// </summary>
        private string promoURL;

        private void Start()
        {
            CustomPromotionSettings settings = (CustomPromotionSettings)SettingsSystem.ApplicationSettings.Get(typeof(CustomPromotionSettings));
            WWWLoading.CreateLoading().DownloadObject(settings.XmlURL, OnFeedLoaded);
        }

        private void OnFeedLoaded(WWWLoadingObject loaded, string key)
        {
            if (loaded.error != WWWLoadingError.None)
            {
                Debug.Log("Promotion feed " + key + " was not loaded: " + loaded.www.error);
                return;
            }
            XmlDocument feed = new XmlDocument();
            feed.LoadXml(loaded.www.text);
            XmlElement promotion = (XmlElement)feed.SelectSingleNode("/promotions/promotion[@feature='" + featureType + "']");
            if (promotion != null)
            {
                promoURL = promotion.GetAttribute("url");
            }
        }

        /// <summary>
        /// Opens the promoted game's link once the feed has been read.
        /// </summary>
        public void OpenUrl()
        {
            if (promoURL != null)
            {
                Application.OpenURL(promoURL);
            }
        }
    }
}
