// Stand-in for Firebase.DependencyStatus: the result of the Firebase dependency check.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
    }
}
