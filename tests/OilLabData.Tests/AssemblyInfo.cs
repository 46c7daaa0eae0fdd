using Xunit;

// gblInfo is process-wide static state and the controls share one UI thread: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
