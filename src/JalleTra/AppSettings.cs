using System;
using System.Xml.Serialization;

namespace JalleTra
{
    [Serializable]
    public class AppSettings
    {
        [XmlAttribute("bundleversion")]
        public string bundleVersion;

        [XmlAttribute("isrestored")]
        public bool isRestored;

        [XmlAttribute("allinold")]
        public bool allInOld;

        public float GetSpecialSignAnimationTime()
        {
            throw new NotImplementedException("issue 5");
        }

        public float GetAnimationInInventoryTime()
        {
            throw new NotImplementedException("issue 5");
        }

        public float GetAnimationToInventoryTime()
        {
            throw new NotImplementedException("issue 5");
        }

        public int GetCellsInInventoryCount()
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
