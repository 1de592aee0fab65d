/*
 * Keeps a device identity across runs in deviceinfo.xml under the personal folder. When no stored
 * record loads, construction creates one with a new GUID, writes it to the file and sets
 * FirstVisit. Instance creates the object on first access and returns that same object on later
 * calls.
 */
using System;
using System.IO;

namespace App.Tools
{
    public class DeviceInfoStorage
    {
        private static DeviceInfoStorage _instance;

        public DeviceInfoX DeviceInfo { get; }

        public bool FirstVisit { get; }

        public DeviceInfoStorage()
        {
            var info = Load();
            // A null result from Load counts as a first run. FirstVisit stays false whenever a
            // stored record is found.
            if (info == null)
            {
                info = new DeviceInfoX
                {
                    Id = Guid.NewGuid().ToString()
                };
                Save(info);
                FirstVisit = true;
            }
            DeviceInfo = info;
        }

        DeviceInfoX Load()
        {
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Load and Save must build the same path, or a saved record would never be found on
            // the next start.
            var filePath = Path.Combine(folderPath, "deviceinfo.xml");
            return new FileStorage().DeSerializeObject<DeviceInfoX>(filePath);
        }

        void Save(DeviceInfoX info)
        {
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var filePath = Path.Combine(folderPath, "deviceinfo.xml");

            new FileStorage().SerializeObject(info, filePath);
        }

        public static DeviceInfoStorage Instance
        {
            get {
                if (_instance == null)
                {
                    _instance = new DeviceInfoStorage();
                }
                return _instance;
            }
        }
    }
}
