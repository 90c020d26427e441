using Xunit;

// The tests drive Windows Forms, which runs one message loop at a time: no two test classes
// run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
