using Xunit;

// The engine stand-in's frame loop, the Logger and the console are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
