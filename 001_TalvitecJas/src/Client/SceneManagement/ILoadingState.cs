/*
 * Sets up a loading state with a scene name, a ViewDescription and a target IState type T, with an
 * overload that also takes a GameMode.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface ILoadingState
    {
        void Setup<T>(string sceneName, ViewDescription viewName) where T : IState;
        void Setup<T>(string sceneName, ViewDescription viewName, GameMode mode) where T : IState;
    }
}
