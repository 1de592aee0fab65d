using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace WorkLog.Tests
{
    /// <summary>
    /// Runs stubs/servers.py (the paywall file server and the support ticket server) on free
    /// loopback ports and points WORKLOG_PAYWALL_SERVER and WORKLOG_SUPPORT_SERVER at them;
    /// Dispose stops it. Create it after the AppDriver, which points both at a closed port.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        private readonly Process _process;

        public Servers()
        {
            Tickets = Path.GetTempFileName();
            var start = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "stubs", "servers.py"));
            start.ArgumentList.Add("--tickets");
            start.ArgumentList.Add(Tickets);
            _process = Process.Start(start);
            // "paywall <address> support <address> tickets <file>", once both listen.
            var ready = _process.StandardOutput.ReadLine().Split(' ');
            Environment.SetEnvironmentVariable("WORKLOG_PAYWALL_SERVER", ready[1]);
            Environment.SetEnvironmentVariable("WORKLOG_SUPPORT_SERVER", ready[3]);
        }

        /// <summary>The file the support server appends each ticket to, one JSON per line.</summary>
        public string Tickets { get; }

        /// <summary>This file's path when it was built: tests/WorkLog.Tests/Servers.cs in the checkout.</summary>
        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            File.Delete(Tickets);
        }
    }
}
