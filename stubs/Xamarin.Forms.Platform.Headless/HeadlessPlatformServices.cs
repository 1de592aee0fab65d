// Stand-in for the device's Xamarin.Forms platform: the IPlatformServices that Device.PlatformServices
// holds when the app runs headless (no phone, no renderers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// Platform services with no main thread and no screen: actions run at once, timers on the thread pool.
    /// </summary>
    internal class HeadlessPlatformServices : IPlatformServices
    {
        // Running timers, kept here so that the garbage collector does not stop them.
        private static readonly HashSet<Timer> Timers = new HashSet<Timer>();

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => "Headless";

        public void BeginInvokeOnMainThread(Action action)
        {
            // Runs the action at once on the calling thread, where the device platforms queue it
            // for the UI thread.
            action();
        }

        public Ticker CreateTicker()
        {
            return new HeadlessTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var text = new StringBuilder();
                foreach (var b in hash)
                {
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                case NamedSize.Header:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Subtitle:
                    return 20;
                case NamedSize.Title:
                    return 28;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Gives Color.Default for any name, where device platforms look up named system
            // colors.
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Throws instead of downloading the stream as the device platforms do.
            throw new NotImplementedException();
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotImplementedException();
        }

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("OpenUri: " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                {
                    lock (Timers)
                    {
                        Timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            }, null, Timeout.InfiniteTimeSpan, interval);
            lock (Timers)
            {
                Timers.Add(timer);
            }
            timer.Change(interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Gives an empty size for every view, since there is no native view to measure.
            return new SizeRequest();
        }

        /// <summary>
        /// Animation ticks from a thread-pool timer, about 60 a second.
        /// </summary>
        private class HeadlessTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => SendSignals(), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
