// Stand-in for Opencoding.Console.TouchDetectors.TouchDetector: the base of the gestures that open the
// developer console.
namespace Opencoding.Console.TouchDetectors
{
    public abstract class TouchDetector
    {
    }
}
