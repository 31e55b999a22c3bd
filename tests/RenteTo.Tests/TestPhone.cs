using System;
using System.IO;
using Phone;
using Xunit;

// The host is one phone a process: tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteTo.Tests
{
    /// <summary>A freshly started phone with an empty data folder of its own.</summary>
    static class TestPhone
    {
        public static Device New() => new Device(Path.Combine(Path.GetTempPath(), "renteto-tests", Guid.NewGuid().ToString("N")));
    }
}
