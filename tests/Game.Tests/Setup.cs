using Xunit;

// The engine stand-in is one player with static state, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
