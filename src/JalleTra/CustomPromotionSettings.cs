/*
 * Holds one URL string, serialized as the xmlurl XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra
{
	[Serializable]
	public class CustomPromotionSettings
	{
		[XmlAttribute("xmlurl")]
		public string XmlURL;
	}
}
