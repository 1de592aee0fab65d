// Store-review stand-in (assembly Plugin.StoreReview), written from this project's caller
// (AppRateService.RateIt): a review request is counted and printed to the console.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        /// <summary>
        /// Test only: how many reviews were asked for; a test may set it back to 0.
        /// </summary>
        public int RequestCount { get; set; }

        public Task RequestReview(bool testMode)
        {
            RequestCount++;
            Console.WriteLine("StoreReview: review requested");
            return Task.CompletedTask;
        }
    }
}
