/*
 * Ticks subscribers from LateUpdate, after the frame's Update callbacks, passing Unity's frame
 * deltaTime.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders
{
    public class MonoBehaviourLateUpdateTimeProvider : BaseMonoBehaviourTimeProvider
    {
        protected override string Name => "-MonoBehaviourLateUpdateTimeProvider";

        public override float DeltaTime => UnityEngine.Time.deltaTime;

        public void LateUpdate()
        {
            TickUpdate();
        }
    }
}
