// The engine stand-in has one frame loop: test cases run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
