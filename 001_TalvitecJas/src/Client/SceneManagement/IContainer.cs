using System;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// A set of bindings built for one scope (application, lobby visit, battle): initialized once,
    /// and disposing it disposes what it bound.
    /// </summary>
    public interface IContainer : IDisposable
    {
        void Initialize();
    }
}
