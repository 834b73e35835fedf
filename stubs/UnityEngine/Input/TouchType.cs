// Stand-in for UnityEngine.TouchType: what made a touch.
namespace UnityEngine
{
    public enum TouchType
    {
        Direct = 0,
    }
}
