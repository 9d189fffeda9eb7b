/*
 * Reads and writes a list of link strings as WalkthroughLink child elements under a
 * WalkthroughLinks element, by hand through IXmlSerializable.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace JalleTra
{
	[Serializable, XmlRoot("WalkthroughLinks")]
	public class WalkthroughLinks : IXmlSerializable
	{
	    public List<string> Links;

	    public System.Xml.Schema.XmlSchema GetSchema()
	    {
	        return null;
	    }

	    /// <summary>
	    /// An empty WalkthroughLinks element, as an empty list is written, reads as no links.
	    /// </summary>
	    public void ReadXml(System.Xml.XmlReader reader)
	    {
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement ();
			Links = new List<string>();
			if (isEmpty)
			{
				return;
			}

			XmlSerializer ser = new XmlSerializer(typeof(string), new XmlRootAttribute("WalkthroughLink"));
			// Each Deserialize call consumes one WalkthroughLink element, so the loop stops on the
			// closing WalkthroughLinks tag.
			while (reader.NodeType != XmlNodeType.EndElement) 
			{
				Links.Add((string)ser.Deserialize(reader));
			}
			reader.ReadEndElement ();
	    }

	    public void WriteXml(System.Xml.XmlWriter writer)
	    {
			// Writes only the children; the enclosing element comes from the caller, so an empty
			// list yields an empty element.
			XmlSerializer ser = new XmlSerializer(typeof(string), new XmlRootAttribute("WalkthroughLink"));
			foreach(string link in Links)
			{
				ser.Serialize(writer, link);
			}
	    }
	}
}
