// Stand-in for Cinemachine.CinemachinePathBase: the path a tracked dolly runs along, and the units of a position on it.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public enum PositionUnits
        {
            PathUnits,
            Distance,
            Normalized
        }
    }
}
