using Xunit;

// The device stand-in and the data collector's folder are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
