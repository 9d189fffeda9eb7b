/*
 * Holds five string settings for ads, each serialized as a lowercase XML attribute rather than a
 * child element.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System;

namespace JalleTra
{
	[Serializable]
	public class AdsSettings
	{
		[XmlAttribute("mopubadkey")]
		public string MoPubAdKey;
		
		[XmlAttribute("mopubintersticialkey")]
		public string MoPubIntersticialKey;
		
		[XmlAttribute("adcolonyappversion")]
		public string AdColonyAppVersion;
		
		[XmlAttribute("adcolonyappid")]
		public string AdColonyAppId;
		
		[XmlAttribute("adcolonyzoneid")]
		public string AdColonyZoneId;
	}
}
