/*
 * Ticks subscribers once per physics step from FixedUpdate, using Unity's fixedDeltaTime as the
 * step length.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders
{
    public class MonoBehaviourFixedUpdateTimeProvider : BaseMonoBehaviourTimeProvider
    {
        protected override string Name => "-MonoBehaviourFixedUpdateTimeProvider";

        public override float DeltaTime => UnityEngine.Time.fixedDeltaTime;

        public void FixedUpdate()
        {
            TickUpdate();
        }
    }
}
