using System;
using System.Xml.Serialization;

namespace Storage
{
	/// <summary>
	/// The player's rating answers, kept in the user settings.
	/// </summary>
	[Serializable]
	public class UserPrefs
	{
		[XmlAttribute("wasrate")]
		public bool WasRate;

		[XmlAttribute("lastratelevel")]
		public int LastRateLevel;
	}
}
