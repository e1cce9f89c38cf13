using Xunit;

// The engine stand-in is static: tests run one at a time and start with Engine.Reset().
[assembly: CollectionBehavior(DisableTestParallelization = true)]
