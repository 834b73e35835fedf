/*
 * Visual effect property of a damage zone element, with init, start and end hooks and setters for
 * intensity and visibility.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public interface IDamageZoneElementFXProperty
    {
        void OnInit(Contexts contexts);
        void OnStart();
        void OnEnd();
        void SetIntensity(float intensity);
        void SetVisibility(float intensity);
    }
}
