/*
 * Finds an embedded resource in the executing assembly by the end of its name.
 */
using System;
using System.IO;
using System.Reflection;

namespace App.Tools
{
    public class ResourceUtils
    {
        /// <summary>
        /// Matching is a case-insensitive suffix test, so id paywall.json matches
        /// App.Resources.Paywall.json. The first match in the listed order wins, no match returns
        /// null, and the caller owns the returned stream.
        /// </summary>
        public static Stream GetResource(string id)
        {
            Stream stream = null;
            var assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            foreach (var name in resources)
            {
                if (name.EndsWith(id, StringComparison.OrdinalIgnoreCase))
                {
                    stream = assembly.GetManifestResourceStream(name);
                    break;
                }
            }

            return stream;
        }
    }
}
