/*
 * Verifies that DialogService and ProgressService, through both their generic and non-generic
 * RunWithIndicator overloads, pass a faulted task's exception on to the caller and still clear the
 * main page's IsBusy flag.
 */
using System;
using System.Threading.Tasks;
using App.Module.Support.Services;
using App.Services;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class DialogTests
    {
        [Fact]
        public async Task AFailedTaskStillHidesTheLoadingOverlay()
        {
            using (var driver = new AppDriver())
            {
                var page = driver.Start().MainPage;
                var dialogs = new DialogService();
                var progress = new ProgressService();
                // The task is already faulted, so its exception surfaces as soon as
                // RunWithIndicator awaits it.
                var failed = Task.FromException<int>(new InvalidOperationException());

                await Assert.ThrowsAsync<InvalidOperationException>(() => dialogs.RunWithIndicator("", failed));
                Assert.False(page.IsBusy);
                // The cast to Task selects the non-generic overload with the same failure.
                await Assert.ThrowsAsync<InvalidOperationException>(() => dialogs.RunWithIndicator("", (Task)failed));
                Assert.False(page.IsBusy);
                await Assert.ThrowsAsync<InvalidOperationException>(() => progress.RunWithIndicator("", failed));
                Assert.False(page.IsBusy);
                await Assert.ThrowsAsync<InvalidOperationException>(() => progress.RunWithIndicator("", (Task)failed));
                Assert.False(page.IsBusy);
            }
        }
    }
}
