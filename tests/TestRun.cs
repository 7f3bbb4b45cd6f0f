// The tests run one class at a time: Mono's runtime has crashed the test host when several
// classes loaded their types on parallel threads.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
