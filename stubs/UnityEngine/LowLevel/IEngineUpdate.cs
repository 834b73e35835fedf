// Stand-in helper for Unity's native per-frame work: an engine component (Animation, Animator, ParticleSystem) that the
// frame loop advances after the scripts' Update while it is enabled on an active object.
namespace UnityEngine.LowLevel
{
    internal interface IEngineUpdate
    {
        void EngineUpdate(float deltaTime);
    }
}
