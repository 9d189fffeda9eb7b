/*
 * Stores the list of inventory IDs in one XML file. The instance is written as is, and on read the
 * list is replaced with the one from the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace JalleTra
{
	[XmlRoot("InventorySerialization")]
	public class InventorySerialization : IXmlSerialization
	{
		[XmlArray("inventoryObjectsIds")]
		public List<int> inventoryObjectsIds = new List<int>();	
		
		public InventorySerialization()
		{		
		}
		
		public void WriteFile(string path)
		{
			// Creates the folder named by the text before the last '/' when it is missing, since
			// FileStream does not create it.
			if(!Directory.Exists(path.Substring(0,path.LastIndexOf('/'))))
			{
				Directory.CreateDirectory(path.Substring(0,path.LastIndexOf('/')));
			}
			XmlSerializer serializer = new XmlSerializer(typeof(InventorySerialization));
			using(FileStream stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}
		
		public void ReadFile(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(InventorySerialization));
			using(FileStream stream = new FileStream(path, FileMode.Open))
			{
				InventorySerialization obj = serializer.Deserialize(stream) as InventorySerialization;
				inventoryObjectsIds = obj.inventoryObjectsIds;
				// Logs every loaded ID with its index, e.g. inventoryObjectsIds0 = 12.
				for(int i = 0; i < inventoryObjectsIds.Count; i++)
				{
					Debug.Log("inventoryObjectsIds"+i+" = "+inventoryObjectsIds[i]);
				}
			}
		}
	}
}
