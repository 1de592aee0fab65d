/*
 * Maps one row of the sqlite-net "projects" table, with each property tied to a snake_case column
 * through its attribute. Id is an auto-increment key that stays 0 until the row is inserted, and
 * ProjectService reads 0 as not saved yet. Logo and AuditorSignature are stored as plain strings.
 */
using SQLite;
using System;

namespace WorkLog.Core.Project.Models
{
    [Table("projects")]
    public class DbProjectModel
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        [Column("form_id")]
        public string FormId { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("reference")]
        public string Reference { get; set; }

        [Column("logo")]
        public string Logo { get; set; }

        [Column("auditor_name")]
        public string AuditorName { get; set; }

        [Column("auditor_company")]
        public string AuditorCompany { get; set; }

        [Column("auditor_signature")]
        public string AuditorSignature { get; set; }

        [Column("created_at")]
        public DateTime CreatedAt { get; set; }

        [Column("record_updated")]
        public DateTime RecordUpdated { get; set; }

        [Column("record_state")]
        public int RecordState { get; set; }
    }
}
