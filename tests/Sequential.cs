/*
 * Disables parallel test runs and defines the Sequential collection the test classes join.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DbCapture.Tests
{
    [CollectionDefinition("Sequential")]
    public class SequentialCollection { }
}
