using System;
using System.IO;

namespace WorkLog.Tests
{
    /// <summary>
    /// Points HOME at a fresh temporary folder holding an empty Documents folder; Dispose puts the
    /// old HOME back and deletes the folder.
    /// </summary>
    public class TestHome : IDisposable
    {
        private readonly string _oldHome;
        private readonly string _folder;

        public TestHome()
        {
            _oldHome = Environment.GetEnvironmentVariable("HOME");
            _folder = Path.Combine(Path.GetTempPath(), "worklog-test-" + Guid.NewGuid().ToString("N"));
            Documents = Path.Combine(_folder, "Documents");
            Directory.CreateDirectory(Documents);
            Environment.SetEnvironmentVariable("HOME", _folder);
        }

        /// <summary>
        /// $HOME/Documents, what Environment.SpecialFolder.MyDocuments gives.
        /// </summary>
        public string Documents { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
