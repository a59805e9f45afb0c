using Xunit;

// The stand-in's engine state is global, as in the engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
