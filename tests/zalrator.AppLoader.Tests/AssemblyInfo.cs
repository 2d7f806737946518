using Xunit;

// The tests share the console, the current directory and the stand-in's Revit session.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
