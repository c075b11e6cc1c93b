// The phone stand-in keeps the UI state in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    static class RunStorage
    {
        /// <summary>Every test run shares the test host's isolated store, so each run puts its own under bin/.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Separate() => System.Environment.SetEnvironmentVariable("XDG_DATA_HOME",
            System.IO.Path.Combine(System.AppContext.BaseDirectory, "storage", System.Environment.ProcessId.ToString()));
    }
}
