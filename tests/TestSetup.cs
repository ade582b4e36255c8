using Xunit;

// The engine stand-in's frame loop and the game's managers are process-wide, as in the engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
