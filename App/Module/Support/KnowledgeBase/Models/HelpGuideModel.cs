/*
 * Data shapes for a help guide with its id, text, archived flag and item list; each item holds
 * type, text, question, answer and platform strings. All members but id start non-null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace App.Module.Support.KnowledgeBase.Models
{     
    public class HelpGuideModel {

        public string id { get; set; }
        public string text { get; set; } = "";
        public List<HelpItemModel> items { get; set; } = new List<HelpItemModel>();
        public bool archived { get; set; } = false;
    }

    public class HelpItemModel {

        public string type { get; set; } = "";
        public string text { get; set; } = "";
        public string question { get; set; } = "";
        public string answer { get; set; } = "";
        public string platform { get; set; } = "";
   }
}
