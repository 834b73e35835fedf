// Stand-in for Unity.Profiling.ProfilerCategory: a group of profiler counters.
namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        private ProfilerCategory(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static ProfilerCategory Render => new ProfilerCategory("Render");

        public static ProfilerCategory Memory => new ProfilerCategory("Memory");

        public static ProfilerCategory Scripts => new ProfilerCategory("Scripts");

        public override string ToString() => Name;
    }
}
