using System;

namespace WorkLog.Core.Project.Models
{
    /// <summary>
    /// A project as the app sees it; DbProjectModel is its row in the database.
    /// </summary>
    public class ProjectModel
    {
        public int Id { get; set; }
        public string FormId { get; set; }
        public string Name { get; set; }
        public string Reference { get; set; }
        public string Logo { get; set; }
        public string AuditorName { get; set; }
        public string AuditorCompany { get; set; }
        public string AuditorSignature { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>
    /// Stored as int in DbProjectModel.RecordState.
    /// </summary>
    public enum RecordState
    {
        Created = 1,
        Edited = 2
    }
}
