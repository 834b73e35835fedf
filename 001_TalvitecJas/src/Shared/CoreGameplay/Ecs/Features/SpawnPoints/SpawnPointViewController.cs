/*
 * Unity MonoBehaviour with no fields or logic of its own.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints
{
    public class SpawnPointViewController : MonoBehaviour
    {
    }
}
