// Forms crash Mono's test host when test classes run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestFramework("OBVATOR.Tests.UiThreadTestFramework", "OBVATOR.Tests")]
