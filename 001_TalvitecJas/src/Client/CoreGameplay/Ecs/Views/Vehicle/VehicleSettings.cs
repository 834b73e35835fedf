/*
 * Inspector-set tuning for obstacle checks (wall check distance, intermediate point count and
 * maximum slope), with no logic of its own.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleSettings : MonoBehaviour
    {
        [Header("Obstacles")] 
        public float checkWallsDistance = 2f;
        public int checkWallsIntermediatePoints = 2;
        public float maxSlope = 45;
    }
}
