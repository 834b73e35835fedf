/*
 * Intensity part of a damage zone element: it is initialised with contexts, an intensity and
 * current and maximum neighbour counts, and it adds and removes tracked elements. It also has an
 * UpdateIntensity step, a collider toggle and an OnReturnedToPool hook.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public interface IDamageZoneElementIntensity
    {
        void Init(Contexts contexts, float intensity, int neighborCount, int maxNeighborCount);
        void IncNeighborCount();
        void SetIntensity(float intensity);
        void OnReturnedToPool();
        void AddTrackerElement(IDamageZoneElement element, bool updateTrackingList);
        void RemoveTrackerElement(IDamageZoneElement element, bool updateTrackingList);
        void UpdateIntensity();
        void SubscribeOnDisable(IDamageZoneElement element);
        void SetColliderState(bool state);
    }
}
