// Stand-in for UnityEngine.ParticleSystemCustomData: the custom data streams of particles.
namespace UnityEngine
{
    public enum ParticleSystemCustomData
    {
        Custom1 = 0,
        Custom2 = 1,
    }
}
