/*
 * Writes objects to XML files and reads them back with XmlSerializer. Both methods swallow every
 * exception: a failed save gives no signal, and a failed load returns default(T).
 * DeviceInfoStorage treats that default as no stored data.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace App.Tools
{
    public class FileStorage
    {
        public void SerializeObject<T>(T serializableObject, string fileName)
        {
            // A null object writes nothing.
            if (serializableObject == null) { return; }

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Uses the runtime type, so a derived instance is written with its own members,
                // and reading it back needs a compatible T.
                XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, serializableObject);
                    // Position is reset so that Load reads the serialized XML from its start.
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(fileName);
                    stream.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public T DeSerializeObject<T>(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) { return default; }

            // Stays default when any step fails, such as a missing file or malformed XML.
            T objectOut = default;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Null resolvers keep external DTDs and entities from being fetched, both while
                // loading and while reading.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                string xmlString = xmlDocument.OuterXml;

                using (StringReader read = new StringReader(xmlString))
                {
                    Type outType = typeof(T);

                    XmlSerializer serializer = new XmlSerializer(outType);
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        objectOut = (T)serializer.Deserialize(reader);
                        reader.Close();
                    }

                    read.Close();
                }
            }
            catch (Exception)
            {
            }

            return objectOut;
        }
    }
}
