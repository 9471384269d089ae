using Xunit;

// The engine stand-in's frame loop is one static loop: test classes that drive it must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
