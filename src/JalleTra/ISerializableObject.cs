/*
 * Declares saving state and restoring it from an IXmlSerialization settings object.
 */
namespace JalleTra
{
	public interface ISerializableObject
	{
		void Save();

		void Restore(IXmlSerialization settings);
	}
}
