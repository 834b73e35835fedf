/*
 * Immutable value carrying a hit's position, its surface normal and an integer payload, all set
 * once by the constructor.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    public readonly struct HitViewData
    {
        public readonly Vector3 Position;
        public readonly Vector3 Normal;
        public readonly int Data;

        public HitViewData(Vector3 position, Vector3 normal, int data)
        {
            Position = position;
            Normal = normal;
            Data = data;
        }
    }
}
