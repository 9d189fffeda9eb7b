/*
 * Tracks a count and a list of collected item IDs with hand-written XML. The result is an Items
 * element whose itemsCount attribute holds the count and whose CollectedIDs child holds one ItemID
 * element per ID.
 */
using System.Xml;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace JalleTra
{
	[Serializable, XmlRoot("Items")]
	public class ItemSettings : IXmlSerializable
	{
		private int itemsCount;
		private List<int> itemIDList;

		public int ItemsCount
		{ 
			get
			{
				return itemsCount;
			}
			set
			{
				itemsCount = value;
			}
		}

		public bool Contains(int id)
		{
			return itemIDList.Contains(id);
		}

		/// <summary>
		/// Keeps the list free of duplicates through a linear Contains check; IDs read from XML
		/// bypass this and are added as they come.
		/// </summary>
		public void AddID(int id)
		{
			if(!Contains(id))
			{
				itemIDList.Add(id);
			}
		}

	    public System.Xml.Schema.XmlSchema GetSchema()
	    {
	        return null;
	    }

	    public void ReadXml(System.Xml.XmlReader reader)
	    {
			reader.MoveToContent();
			// A missing or non-numeric itemsCount attribute makes Int32.Parse throw.
			itemsCount = Int32.Parse(reader.GetAttribute("itemsCount"));	
			
			reader.ReadToFollowing("CollectedIDs");
			reader.ReadStartElement ();

			itemIDList = new List<int>();
			XmlSerializer ser = new XmlSerializer(typeof(int), new XmlRootAttribute("ItemID"));		
			// Each Deserialize call consumes one ItemID element, so the loop stops on the closing
			// CollectedIDs tag, which ReadEndElement then consumes.
			while (reader.NodeType != XmlNodeType.EndElement) 
			{
				itemIDList.Add((int)ser.Deserialize(reader));
			}
			reader.ReadEndElement ();
	    }

	    public void WriteXml(System.Xml.XmlWriter writer)
	    {		
			// The Items element itself is opened by the caller, so the count lands on it as an
			// attribute.
			writer.WriteAttributeString("itemsCount", itemsCount.ToString());
			
			writer.WriteStartElement("CollectedIDs");
			XmlSerializer ser = new XmlSerializer(typeof(int), new XmlRootAttribute("ItemID"));
			foreach(int id in itemIDList)
			{
				ser.Serialize(writer, id);
			}
			writer.WriteEndElement();
	    }
	}
}
