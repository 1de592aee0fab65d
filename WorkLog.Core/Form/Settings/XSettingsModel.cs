/*
 * A settings model is a flat list of named entries. XSettingsUtils finds entries by name and falls
 * back to the caller's default when the model, the entry or its value is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WorkLog.Core.Form.Settings
{
    public class XSettingsModel
    {
        public List<XElementModel> Elements { get; set; } = new List<XElementModel>();
    }

    public class XSettingsUtils
    {
        public static string Get(XSettingsModel model, string elementName, string defaultValue)
        {
            if (model == null)
            {
                return defaultValue;
            }

            var element = model.Elements.FirstOrDefault(el => el.Name == elementName);

            // An empty Value counts as unset, so a cleared file name still yields the default.
            if(element == null || string.IsNullOrEmpty(element.Value))
            {
                return defaultValue;
            }

            return element.Value;
        }

        /// <summary>
        /// Does nothing when no entry has the name; a null model throws NullReferenceException.
        /// </summary>
        public static void Set(XSettingsModel model, string elementName, string value)
        {
            var element = model.Elements.FirstOrDefault(el => el.Name == elementName);
            if(element != null)
            {
                element.Value = value;
            }
        }

        public static bool GetBool(XSettingsModel model, string elementName, bool defaultValue)
        {
            // Convert.ToBoolean accepts True or False in any letter case; any other stored text
            // throws FormatException.
            return Convert.ToBoolean(XSettingsUtils.Get(model, elementName, defaultValue.ToString()));
        }
    }
}
