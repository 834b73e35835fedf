/*
 * Ticks subscribers from Unity's Update callback each frame, passing the frame's deltaTime as the
 * step.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders
{
    public class MonoBehaviourTimeProvider : BaseMonoBehaviourTimeProvider
    {
        protected override string Name => "-MonoBehaviourTimeProvider";

        public override float DeltaTime => UnityEngine.Time.deltaTime;

        public void Update()
        {
            TickUpdate();
        }
    }
}
