using System;

namespace JalleTra
{
    /// <summary>
    /// What a location does when it is entered or left.
    /// </summary>
    [Serializable]
    public class LocationOperation
    {
        public LocationEvent LocationEvent;
        public GameplayAction LocationAction;
        public bool IsOnlyOnce;
    }
}
