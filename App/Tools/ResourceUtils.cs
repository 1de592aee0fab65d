/*
 * Finds an embedded resource in this assembly by a case-insensitive suffix of its manifest name
 * and returns its stream, or null if none matches.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;

namespace App.Tools
{
    public class ResourceUtils
    {
	    public static Stream GetResource(string id)
		{
            Stream stream = null;

            Assembly assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            foreach (string resource in resources)
            {
                // The first suffix match wins, so "logo.png" can also match a name ending in
                // "biglogo.png".
                if (resource.EndsWith(id, StringComparison.OrdinalIgnoreCase))
                {
                    stream = assembly.GetManifestResourceStream(resource);
                    break;
                }
            }
            return stream;
        }
	}
}
