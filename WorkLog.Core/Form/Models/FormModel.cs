/*
 * A form as stored in form.json: an id, a title, its ordered element list and its settings.
 */
using System.Collections.Generic;
using WorkLog.Core.Form.Settings;

namespace WorkLog.Core.Form.Models
{
    public class FormModel
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public List<ElementModel> Elements { get; set; } = new List<ElementModel>();
        public XSettingsModel Settings { get; set; }
    }
}
