using Xunit;

// The client's tests share the Unity stand-in's static state (scene, time, Resources, PlayerPrefs):
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
