/*
 * Gives the install a persistent random identifier, stored as XML in deviceinfo.xml under the
 * documents folder. The shared Instance is created on first access. Its constructor loads the file
 * through FileStorage; when nothing can be read, it creates a new GUID, saves it and sets
 * FirstVisit. Because loading swallows errors, a corrupt file also yields a new id.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace App.Tools
{
    public class DeviceInfoX
    {
        public string Id { get; set; }
    }

    public class DeviceInfoStorage
    {
        public DeviceInfoX DeviceInfo { get; }

        public bool FirstVisit { get; }

        public DeviceInfoStorage()
        {
            var info = Load();
            // Null covers both a missing and an unreadable file; FirstVisit stays false whenever a
            // stored id loads.
            if (info is null)
            {
                info = new DeviceInfoX
                {
                    Id = System.Guid.NewGuid().ToString()
                };
                Save(info);
                FirstVisit = true;
            }
            DeviceInfo = info;
        }

        DeviceInfoX Load()
        {
            var filePath = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.MyDocuments),
                "deviceinfo.xml");

            FileStorage fs = new FileStorage();
            // Returns null rather than throwing on any read failure.
            return fs.DeSerializeObject<DeviceInfoX>(filePath);
        }

        void Save(DeviceInfoX info)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.MyDocuments),
                            "deviceinfo.xml");

            FileStorage fs = new FileStorage();
            fs.SerializeObject<DeviceInfoX>(info, filePath);
        }

        #region Statics

        private static DeviceInfoStorage _instance;
        public static DeviceInfoStorage Instance
        {
            get
            {
                // Created on first access and kept for the rest of the process.
                if (_instance == null)
                {
                    _instance = new DeviceInfoStorage();
                }
                return _instance;
            }
        }

        #endregion
    }
}
