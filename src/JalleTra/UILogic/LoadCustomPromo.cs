using System;
using UnityEngine;

namespace JalleTra.UILogic
{
    /// <summary>
    /// Reads the promoted game from the feed that CustomPromotionSettings names.
    /// </summary>
    public class LoadCustomPromo : MonoBehaviour
    {
        public CustomPromotion.FeatureType featureType;

        public void OpenUrl()
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
