/*
 * Exercises ProjectService create, edit, read, list and delete against data.db3 in the home's
 * Documents folder, including ids that match nothing. The first test reads back through a second
 * ProjectService instance, so the data must come from the file, not from instance state.
 */
using System;
using System.IO;
using WorkLog.Core.Project.Models;
using WorkLog.Core.Project.Services;
using Xunit;

namespace WorkLog.Tests.Core
{
    public class ProjectServiceTests : IDisposable
    {
        private readonly TestHome _home = new TestHome();

        public void Dispose()
        {
            _home.Dispose();
        }

        [Fact]
        public void ProjectIsCreatedEditedListedAndDeletedInItsFile()
        {
            var service = new ProjectService();

            // For a model with no id, CreateOrEdit returns the new id, and the database file
            // exists afterwards.
            var id = service.CreateOrEdit(new ProjectModel { Name = "Site A", FormId = "f1", AuditorName = "Ann" });
            Assert.True(File.Exists(Path.Combine(_home.Documents, "data.db3")));
            var created = new ProjectService().Get(id);
            Assert.Equal(("Site A", "f1", "Ann"), (created.Name, created.FormId, created.AuditorName));
            // The service sets CreatedAt to the local time of creation, so it falls within the
            // last minute.
            Assert.InRange(created.CreatedAt, DateTime.Now.AddMinutes(-1), DateTime.Now);

            created.Name = "Site B";
            // Editing a stored model returns the same id and leaves CreatedAt unchanged.
            Assert.Equal(id, service.CreateOrEdit(created));
            var all = service.All();
            Assert.Single(all);
            Assert.Equal(("Site B", created.CreatedAt), (all[0].Name, all[0].CreatedAt));

            Assert.True(service.Delete(id));
            Assert.Null(service.Get(id));
            Assert.Empty(service.All());
        }

        [Fact]
        public void IdZeroAndUnknownIdsFindNothing()
        {
            var service = new ProjectService();

            Assert.Null(service.Get(0));
            Assert.Null(service.Get(42));
            Assert.False(service.Delete(0));
            Assert.False(service.Delete(42));
            // Null and an id that is not stored both return 0. The model with id 42 is not
            // inserted either, as the empty list below shows.
            Assert.Equal(0, service.CreateOrEdit(null));
            Assert.Equal(0, service.CreateOrEdit(new ProjectModel { Id = 42, Name = "x" }));
            Assert.Empty(service.All());
        }
    }
}
