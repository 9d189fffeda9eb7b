/*
 * Reads and writes settings objects with XmlSerializer, and keys each one by the class's simple
 * name. Get first looks for the saved copy at persistentDataPath/savedFolder/Name.xml. Without
 * one, it falls back to the TextAsset at shippedFolder/Name in Resources, and it throws
 * FileNotFoundException when neither exists. Set writes the saved copy, so every later Get returns
 * what was last set.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace JalleTra.Serialization
{
    /// <summary>
    /// Settings objects kept as XML, one file per class, read and written through the classes'
    /// own XML attributes. A class's saved file under Application.persistentDataPath wins over the
    /// file the game ships in its Resources.
    /// </summary>
    public class XmlSettingsStorage
    {
        private readonly string shippedFolder;
        private readonly string savedFolder;

        public XmlSettingsStorage(string shippedFolder, string savedFolder)
        {
            this.shippedFolder = shippedFolder;
            this.savedFolder = savedFolder;
        }

        public object Get(Type type)
        {
            var serializer = new XmlSerializer(type);
            var saved = SavedPath(type);
            if (File.Exists(saved))
            {
                using (var stream = new FileStream(saved, FileMode.Open))
                {
                    return serializer.Deserialize(stream);
                }
            }

            // Resources.Load takes a path relative to a Resources folder without the file
            // extension, so the bare type name is used here.
            var shipped = Resources.Load<TextAsset>(shippedFolder + "/" + type.Name);
            if (shipped == null)
            {
                throw new FileNotFoundException("No settings shipped for " + type.Name, shippedFolder + "/" + type.Name);
            }
            using (var reader = new StringReader(shipped.text))
            {
                return serializer.Deserialize(reader);
            }
        }

        public void Set(object settings)
        {
            var path = SavedPath(settings.GetType());
            // Creates the saved folder on the first write; FileMode.Create then replaces any
            // earlier file for the class.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var serializer = new XmlSerializer(settings.GetType());
            using (var stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, settings);
            }
        }

        private string SavedPath(Type type)
        {
            return Path.Combine(Application.persistentDataPath, savedFolder, type.Name + ".xml");
        }
    }
}
