using System;
using System.Xml.Serialization;

namespace Storage
{
	/// <summary>
	/// The player's choices kept across runs: the rating answers, the music and sound switches
	/// and whether ads are shown.
	/// </summary>
	[Serializable]
	public class UserPrefs
	{
		[XmlAttribute("wasrate")]
		public bool WasRate;

		[XmlAttribute("lastratelevel")]
		public int LastRateLevel;

		[XmlAttribute("mutemusic")]
		public bool MuteMusic;

		[XmlAttribute("mutesfx")]
		public bool MuteSFX;

		[XmlAttribute("adsenabled")]
		public bool AdsEnabled;
	}
}
