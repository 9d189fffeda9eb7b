namespace JalleTra
{
	//! Declares siginatures of method for text-based XML serialization.
	public interface IXmlSerialization
	{
		//! Writes the serialized data to file.
		void WriteFile(string path);

		//! Reads the serialized data to file.
		void ReadFile(string path);
	}
}
