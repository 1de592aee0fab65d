/*
 * Request bodies for listing guides with no fields, fetching one by id, and sending one guide
 * model to edit.
 */
using System.Xml.Serialization;
namespace App.Module.Support.KnowledgeBase.Services
{     
    public class XListRequest 
    {
        
    }

    public class XOneRequest 
    {
        public string id { get; set; } 
    }

    public class XEditRequest
    {
        public App.Module.Support.KnowledgeBase.Models.HelpGuideModel model { get; set; }
    }
}
