using System;

namespace JalleTra.Serialization
{
    /// <summary>
    /// Settings objects kept as XML, one per class, read and written through the classes' own
    /// XML attributes.
    /// </summary>
    public class XmlSettingsStorage
    {
        public object Get(Type type)
        {
            throw new NotImplementedException("issue 5");
        }

        public void Set(object settings)
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
