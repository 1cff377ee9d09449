using Xunit;

// The native stand-ins, the registry and the IPC channels are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
