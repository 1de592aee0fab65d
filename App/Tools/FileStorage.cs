/*
 * Saves objects to XML files and reads them back with XmlSerializer, returning quietly on any
 * failure. AppRateService keeps its stats this way and relies on DeSerializeObject returning
 * default when the file is missing or unreadable.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace App.Tools
{
    public class FileStorage
    {
        public void SerializeObject<T>(T serializableObject, string fileName)
        {
            if (serializableObject == null) { return; }

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // The serializer uses the object's runtime type, not T, so a derived instance is
                // written with its own members.
                XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
                using (MemoryStream stream = new MemoryStream())
                {
                    // The XML is built in memory first, so a serialization error leaves an
                    // existing file untouched.
                    serializer.Serialize(stream, serializableObject);
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(fileName);
                    stream.Close();
                }
            }
            catch (Exception ex) {}
        }

        public T DeSerializeObject<T>(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) { return default(T); }

            T objectOut = default(T);

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, external resources referenced from the file are not fetched;
                // the reader below does the same.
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
            catch (Exception ex)
            {
                
            }

            return objectOut;
        }
    }
}
