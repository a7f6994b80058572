using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
