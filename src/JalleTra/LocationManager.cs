using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Knows the level's root and current location and moves the player between locations.
    /// </summary>
    public class LocationManager : MonoSingleton
    {
        private static LocationManager m_Instance = null;

        public Location rootLocation;
        public Location currentLocation;

        public event Action<Location> OnSwitchLocationEvent;

        public static LocationManager Instance
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public void PushLocation(GameLocation location, bool deactivateCurrent, bool isPopup)
        {
            throw new NotImplementedException("issue 3");
        }

        public void PopLocation()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
