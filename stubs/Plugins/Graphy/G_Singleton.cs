// Stand-in for Tayx.Graphy.Utils.G_Singleton<T>: the single instance of a Graphy component.
namespace Tayx.Graphy.Utils
{
    public class G_Singleton<T> where T : G_Singleton<T>, new()
    {
        private static T _instance;

        public static T Instance => _instance ??= new T();
    }
}
