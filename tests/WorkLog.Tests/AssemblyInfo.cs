using Xunit;

// Tests share static state and the environment (HOME), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
