/*
 * Supplies three lists of loading steps: before scene activation, after scene activation, and for
 * unloading.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface IRequiredLoading
    {
        IList<ILoadingStep> GetStepsBeforeSceneActivation();
        IList<ILoadingStep> GetStepsAfterSceneActivation();
        IList<ILoadingStep> GetUnloadSteps();
    }
}
