// The tests open forms, and Mono's Windows Forms takes one UI thread at a time: run them one by one.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
