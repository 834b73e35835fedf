/*
 * Frames an ECS pipeline: StartFrame and FinishFrame bracket a frame, and Start opens a named step
 * for a system.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public interface IExecutionPipelineModule
    {
        void StartFrame();
        void FinishFrame();
        IExecutionPipelineModuleStep Start<T>(Symbol name, T system);
    }
}
