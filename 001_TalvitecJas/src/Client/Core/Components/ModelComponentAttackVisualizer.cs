/*
 * Relays damage notifications, with dealer and target positions, to subscribers. ReceiveDamage
 * does nothing when no one is listening.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentAttackVisualizer : ModelComponentBase
    {
        public Camera camera;
        public event Action<int, Vector3, Vector3> OnReceiveDamage;

        public void ReceiveDamage(int id, Vector3 dealerPosition, Vector3 targetPosition)
        {
            OnReceiveDamage?.Invoke(id, dealerPosition, targetPosition);
        }
    }
}
