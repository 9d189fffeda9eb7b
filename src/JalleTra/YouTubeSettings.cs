/*
 * Holds one public key string, serialized as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra
{
	[Serializable]
	public class YouTubeSettings
	{
		[XmlAttribute("youtubepublickey")]
		public string YouTubePublicKey;
	}
}
