/*
 * Saves a minigame's ID and a single boolean state to an XML file, and reads them back into this
 * instance. The target folder is created on write when it is missing.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace JalleTra
{
	[XmlRoot("MinigameSerialization")]
	public class MinigameSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		/// <summary>
		/// The field is named state but is written as the State attribute.
		/// </summary>
		[XmlAttribute("State")]
		public bool state = false;
		
		public MinigameSerialization()
		{
		}
		
		public void WriteFile(string path)
		{
			if(!Directory.Exists(path.Substring(0,path.LastIndexOf('/'))))
			{
				Directory.CreateDirectory(path.Substring(0,path.LastIndexOf('/')));
			}
			XmlSerializer serializer = new XmlSerializer(typeof(MinigameSerialization));
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(MinigameSerialization));
			using(FileStream stream = new FileStream(path, FileMode.Open))
			{
				// Only ID and state are copied over from the deserialized copy.
				MinigameSerialization obj = serializer.Deserialize(stream) as MinigameSerialization;
				ID = obj.ID;
				state = obj.state;
			}
		}
	}
}
