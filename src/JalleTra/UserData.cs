/*
 * Holds a saved level index and a collected item count as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra
{
	[Serializable]
	public class UserData
	{
		[XmlAttribute("savedlevelindex")]
		public int SavedLevelIndex;
		
		[XmlAttribute("collecteditemscount")]
		public int CollectedItems;
	}
}
