/*
 * Holds one URL, stored as the url attribute of a RateME element.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra
{
	[Serializable, XmlRoot("RateME")]
	public class RateMeSettings
	{
		[XmlAttribute("url")]
		public string URL;
	}
}
