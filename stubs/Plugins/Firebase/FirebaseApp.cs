// Stand-in for Firebase.FirebaseApp: the default app, whose dependency check finds everything in place.
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        private static FirebaseApp _defaultInstance;

        private FirebaseApp(string name)
        {
            Name = name;
        }

        public static FirebaseApp DefaultInstance => _defaultInstance ??= new FirebaseApp("[DEFAULT]");

        public string Name { get; }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
