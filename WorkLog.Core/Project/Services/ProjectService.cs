/*
 * Stores projects in a SQLite file and turns rows into ProjectModel objects for callers. The
 * constructor opens Documents/data.db3 and makes sure the projects table exists, and every method
 * then works through that one connection. Reads go through the Map overloads, which copy the
 * shared fields but leave out RecordUpdated and RecordState. CreateOrEdit is the only write path
 * for both inserts and updates.
 */
using System;
using System.IO;
using SQLite;
using System.Collections.Generic;
using WorkLog.Core.Project.Models;
using System.Linq;

namespace WorkLog.Core.Project.Services
{
    public class ProjectService
    {
        SQLiteConnection _connection;

        public ProjectService()
        {
            var dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "data.db3");
            // The true argument is sqlite-net's storeDateTimeAsTicks, so CreatedAt and
            // RecordUpdated are kept as tick counts.
            _connection = new SQLiteConnection(dbPath, true);
            _connection.CreateTable<DbProjectModel>();
        }

        public List<ProjectModel> All()
        {
            return Map(_connection.Table<DbProjectModel>());
        }

        public ProjectModel Get(int projectId)
        {
            // An unknown non-zero id makes Find return null, and Map passes that null through to
            // the caller.
            if (projectId == 0)
            {
                return null;
            }

            return Map(_connection.Find<DbProjectModel>(projectId));
        }

        /// <summary>
        /// Returns the saved row's id, or 0 when the model is null or its non-zero Id matches no
        /// row. For example, a model with Id 0 is inserted and returns its new key, such as 5,
        /// while a model with Id 5 updates row 5 and returns 5.
        /// </summary>
        public int CreateOrEdit(ProjectModel model)
        {
            if (model == null) return 0;

            DbProjectModel project = null;

            if (model.Id != 0)
            {
                project = _connection.Find<DbProjectModel>(model.Id);
            }
            else
            {
                project = new DbProjectModel();
            }

            if (project == null) return 0;

            project.FormId = model.FormId;
            project.Name = model.Name;
            project.Reference = model.Reference;

            project.Logo = model.Logo;
            project.AuditorName = model.AuditorName;
            project.AuditorCompany = model.AuditorCompany;
            project.AuditorSignature = model.AuditorSignature;

            project.RecordUpdated = DateTime.UtcNow;
            // Decided from the loaded row's Id, so a row found by Find is marked Edited and a new
            // one Created.
            project.RecordState = project.Id != 0 ? (int)RecordState.Edited : (int)RecordState.Created;

            if (project.Id != 0)
            {
                _connection.Update(project);
            }
            else
            {
                // CreatedAt is set only on insert and in local time, whereas RecordUpdated above
                // uses UTC.
                project.CreatedAt = DateTime.Now;
                _connection.Insert(project);
            }

            // After Insert, sqlite-net has written the auto-increment key back into project.Id.
            return project.Id;
        }

        public bool Delete(int projectId)
        {
            if (projectId == 0) return false;

            var project = _connection.Find<DbProjectModel>(projectId);

            if (project == null) return false;

            _connection.Delete(project);
            return true;
        }

        public static List<ProjectModel> Map(TableQuery<DbProjectModel> projects)
        {
            return projects.Select(p =>
            {
                return new ProjectModel
                {
                    Id = p.Id,
                    FormId = p.FormId,
                    Name = p.Name,
                    Reference = p.Reference,
                    Logo = p.Logo,
                    CreatedAt = p.CreatedAt,
                    AuditorName = p.AuditorName,
                    AuditorCompany = p.AuditorCompany,
                    AuditorSignature = p.AuditorSignature
                };
            }).ToList();
        }

        public static ProjectModel Map(DbProjectModel project)
        {
            if(project == null)
            {
                return null;
            }

            return new ProjectModel
            {
                Id = project.Id,
                FormId = project.FormId,
                Name = project.Name,
                Reference = project.Reference,
                Logo = project.Logo,
                CreatedAt = project.CreatedAt,
                AuditorName = project.AuditorName,
                AuditorCompany = project.AuditorCompany,
                AuditorSignature = project.AuditorSignature
            };
        }
    }
}
