/*
 * Reports mech analytics at spawn and at game finish, using the ECS contexts.
 */
namespace Talvitec.Jas.Shared
{
    public interface IAnalyticsHelper
    {
        void ReportMechOnSpawn(Contexts contexts);
        void ReportMechOnGameFinish(Contexts contexts);
    }
}
