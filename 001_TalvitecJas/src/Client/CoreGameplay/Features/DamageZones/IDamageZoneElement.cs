/*
 * One element of a damage zone: it exposes its GameObject, Transform, position and intensity part,
 * can be reparented, and removes tracked elements with an option to update the tracking list.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{

    public interface IDamageZoneElement
    {
        GameObject Object { get; }
        Transform Transform { get; }
        Vector3 Position { get; }
        IDamageZoneElementIntensity Intensity { get; }

        void SetParent(Transform parentTransform);
        void RemoveTrackerElement(IDamageZoneElement element, bool updateTrackingList);
    }
}
