/*
 * Saves one inventory object's ID and its clicked, active and visible flags to an XML file, and
 * loads them back into this instance. WriteFile creates the target folder first. ReadFile
 * deserializes a copy and moves its fields over.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace JalleTra
{
	[XmlRoot("InventoryObjectSerialization")]
	public class InventoryObjectSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		[XmlAttribute("isClicked")]
		public bool isClicked = false;
		[XmlAttribute("isActive")]
		public bool isActive = false;
		[XmlAttribute("isVisible")]
		public bool isVisible = false;

		public InventoryObjectSerialization()
		{

		}

		public void WriteFile(string path)
		{
			if(!Directory.Exists(path.Substring(0,path.LastIndexOf('/'))))
			{
				Directory.CreateDirectory(path.Substring(0,path.LastIndexOf('/')));
			}
			XmlSerializer serializer = new XmlSerializer(typeof(InventoryObjectSerialization));
			// FileMode.Create overwrites any earlier save at the same path.
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(InventoryObjectSerialization));
			using(FileStream stream = new FileStream(path, FileMode.Open))
			{
				// Only the four attributed fields are carried back onto this instance.
				InventoryObjectSerialization obj = serializer.Deserialize(stream) as InventoryObjectSerialization;
				ID = obj.ID;
				isClicked = obj.isClicked;
				isActive = obj.isActive;
				isVisible = obj.isVisible;
			}
		}
	}
}
