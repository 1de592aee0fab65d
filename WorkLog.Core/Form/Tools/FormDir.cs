/*
 * Resolves per-form folders inside the user's Documents folder and creates each one the first time
 * it is asked for, so callers can write files straight away. GetFormDirectory gives
 * Documents/Forms/{formId}, or null for a null or empty id, and GetContentDirectory adds a
 * "content" subfolder under whatever form folder it is given.
 */
using System;
using System.IO;

namespace WorkLog.Core.Form.Tools
{
    public class FormDir
    {
        public static string GetFormDirectory(string formId)
        {
            if (string.IsNullOrEmpty(formId))
            {
                return null;
            }

            var myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var directory = Path.Combine(Path.Combine(myDocuments, "Forms"), formId);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        /// <summary>
        /// Expects a form folder path such as GetFormDirectory returns; nothing here guards against
        /// null, which Path.Combine rejects with an exception.
        /// </summary>
        public static string GetContentDirectory(string formDirectory)
        {
            var directory = Path.Combine(formDirectory, "content");

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }
    }
}
