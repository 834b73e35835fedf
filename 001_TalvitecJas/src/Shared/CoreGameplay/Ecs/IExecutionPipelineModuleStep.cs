/*
 * A started pipeline step, finished with a success flag.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public interface IExecutionPipelineModuleStep
    {
	    void Finish(bool success);
    }
}
