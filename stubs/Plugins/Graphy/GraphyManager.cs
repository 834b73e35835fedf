// Stand-in for Tayx.Graphy.GraphyManager: the performance overlay, shown or hidden.
using Tayx.Graphy.Utils;

namespace Tayx.Graphy
{
    public class GraphyManager : G_Singleton<GraphyManager>
    {
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            IsEnabled = true;
        }

        public void Disable()
        {
            IsEnabled = false;
        }
    }
}
