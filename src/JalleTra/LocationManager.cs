using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The locations PopLocation goes back to, the last one left on top.
        /// </summary>
        private readonly Stack<Location> _previousLocations = new Stack<Location>();

        public static LocationManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (LocationManager) InitSingleton(typeof (LocationManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof (LocationManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Inits every location of the level but the root, inactive ones included, and activates
        /// the root: the one set in the scene or else the location marked IsRoot. The root is not
        /// hidden first, which would end its particles.
        /// </summary>
        protected override void Init()
        {
            foreach (Location location in Resources.FindObjectsOfTypeAll(typeof (Location)))
            {
                if (rootLocation == null && location.IsRoot)
                {
                    rootLocation = location;
                }
                if (location != rootLocation)
                {
                    location.Init();
                }
            }

            _previousLocations.Clear();
            currentLocation = rootLocation;
            if (rootLocation != null)
            {
                Activate(rootLocation);
            }
        }

        /// <summary>
        /// Leaves the current location for the given one; PopLocation comes back to it.
        /// </summary>
        /// <param name="location">The location to go to.</param>
        /// <param name="deactivateCurrent">Whether the current location is left (hidden) or stays
        /// shown under the new one.</param>
        /// <param name="replaceCurrent">Whether the new location takes the current one's place, so
        /// that PopLocation does not come back to it.</param>
        public void PushLocation(GameLocation location, bool deactivateCurrent, bool replaceCurrent)
        {
            if (deactivateCurrent)
            {
                currentLocation.DeactivateLocation();
            }
            if (!replaceCurrent)
            {
                _previousLocations.Push(currentLocation);
            }
            currentLocation = location;
            Activate(location);
            OnSwitchLocation();
        }

        /// <summary>
        /// Leaves the current location for the one left before it; with none (the root) nothing
        /// happens.
        /// </summary>
        public void PopLocation()
        {
            if (_previousLocations.Count == 0)
            {
                return;
            }
            currentLocation.DeactivateLocation();
            currentLocation = _previousLocations.Pop();
            Activate(currentLocation);
            OnSwitchLocation();
        }

        /// <summary>
        /// Activates the location and then the minigames that belong to it (not to a location
        /// inside it).
        /// </summary>
        private static void Activate(Location location)
        {
            location.ActivateLocation();
            foreach (var minigame in location.GetComponentsInChildren<Minigame.Minigame>(true))
            {
                var owner = minigame.transform.parent;
                while (owner != null && owner.GetComponent<Location>() == null)
                {
                    owner = owner.parent;
                }
                if (owner != null && owner.GetComponent<Location>() == location)
                {
                    minigame.ActivateLocation();
                }
            }
        }

        private void OnSwitchLocation()
        {
            if (OnSwitchLocationEvent != null)
            {
                OnSwitchLocationEvent(currentLocation);
            }
        }
    }
}
