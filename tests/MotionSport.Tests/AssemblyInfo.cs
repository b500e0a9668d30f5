using Xunit;

// The engine stand-in is one world per process: tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
