using Xunit;

// The service tests share the process-wide hubs and the one settings file, and the client tests
// connect to that service: they run one collection at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
