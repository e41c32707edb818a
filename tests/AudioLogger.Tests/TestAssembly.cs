// libgdiplus under Mono crashes when windows are drawn from several threads at once, and the
// server tests share one database and ports: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
