/*
 * Saves one object's ID, position, rotation, clicked, active and visible flags and operation IDs
 * to an XML file, and reads them back. WriteFile serializes the instance itself. ReadFile
 * deserializes a fresh copy and moves its fields onto this instance, so the same object can be
 * filled from a file and then handed on for restoring.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using JalleTra.Math;

namespace JalleTra
{
	[XmlRoot("GameplayObjectSerialization")]
	public class GameplayObjectSerialization : IXmlSerialization
	{
		[XmlAttribute("ID")]
		public int ID;
		[XmlElement("position")]
		public Vector2i position = new Vector2i(0,0);
		[XmlAttribute("rotation")]
		public int rotation = 0;
		[XmlAttribute("isClicked")]
		public bool isClicked = false;
		[XmlAttribute("isActive")]
		public bool isActive = false;
		[XmlAttribute("isVisible")]
		public bool isVisible = false;
		[XmlArray("operationsIds")]
		public List<int> operationsIds = new List<int>();
		
		public GameplayObjectSerialization()
		{
		}
		
		public void WriteFile(string path)
		{
			// The folder is everything before the last '/', so a path with no '/' makes Substring
			// throw.
			if(!Directory.Exists(path.Substring(0,path.LastIndexOf('/'))))
			{
				Directory.CreateDirectory(path.Substring(0,path.LastIndexOf('/')));
			}
			XmlSerializer serializer = new XmlSerializer(typeof(GameplayObjectSerialization));
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}

		public void ReadFile(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(GameplayObjectSerialization));
			using(FileStream stream = new FileStream(path, FileMode.Open))
			{
				GameplayObjectSerialization obj = serializer.Deserialize(stream) as GameplayObjectSerialization;
				ID = obj.ID;
				position = obj.position;
				rotation = obj.rotation;
				isClicked = obj.isClicked;
				isActive = obj.isActive;
				isVisible = obj.isVisible;
				// The list is taken over from the deserialized copy as the same instance.
				operationsIds = obj.operationsIds;
			}
		}
	}
}
