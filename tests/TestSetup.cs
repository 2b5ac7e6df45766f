// The plugins and the stand-in game keep static state (the plugins folder, the game's cards), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
