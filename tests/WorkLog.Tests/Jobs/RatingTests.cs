/*
 * Checks the review prompt. Each start adds one to UsesCount in Documents/stat.xml. A start asks
 * the store for a review once, either when the uses pass 50 or when the creation date is far
 * enough back. After asking, PromtCount and Rated are recorded, and later starts do not ask again.
 */
using System;
using System.IO;
using App.Services;
using App.Tools;
using Plugin.StoreReview;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class RatingTests
    {
        [Fact]
        public void EachStartCountsAUseAndPastFiftyTheMainPageAsksForAReviewOnce()
        {
            using (var driver = new AppDriver())
            {
                var path = Path.Combine(driver.Home.Documents, "stat.xml");
                driver.Start();
                driver.Start();
                var stat = new FileStorage().DeSerializeObject<AppRateStat>(path);
                // Two starts give two uses and no request.
                Assert.Equal(2, stat.UsesCount);
                Assert.Equal(0, CrossStoreReview.Current.RequestCount);

                // Stored uses of 50 put the next starts past the threshold. The two starts after
                // it still ask only once.
                stat.UsesCount = 50;
                new FileStorage().SerializeObject(stat, path);
                driver.Start();
                driver.Start();

                Assert.Equal(1, CrossStoreReview.Current.RequestCount);
                stat = new FileStorage().DeSerializeObject<AppRateStat>(path);
                // Uses reach 52, with one prompt recorded and Rated set.
                Assert.Equal((52, 1, true), (stat.UsesCount, stat.PromtCount, stat.Rated));
            }
        }

        [Theory]
        [InlineData(49, 0, false)]
        [InlineData(0, 2, false)]
        [InlineData(0, 3, true)]
        public void AReviewIsAskedOnceUsesPassFiftyOrWholeDaysPassTwo(int uses, int daysAgo, bool asked)
        {
            using (var driver = new AppDriver())
            {
                var stat = new AppRateStat { UsesCount = uses, CreationDate = DateTime.Now.AddDays(-daysAgo) };
                new FileStorage().SerializeObject(stat, Path.Combine(driver.Home.Documents, "stat.xml"));

                driver.Start();

                Assert.Equal(asked ? 1 : 0, CrossStoreReview.Current.RequestCount);
            }
        }
    }
}
