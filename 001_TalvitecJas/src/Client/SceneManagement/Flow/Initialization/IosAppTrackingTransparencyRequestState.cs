using System.Collections;
#if UNITY_IOS
using Talvitec.Jas.Client.Plugins.IosAppTrackingTransparency;
#endif
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class IosAppTrackingTransparencyRequestState : InitializeAsyncApplicationStateBase
    {
        public IosAppTrackingTransparencyRequestState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            var runtimePlatform = Application.platform;
#if UNITY_IOS
            if (runtimePlatform == RuntimePlatform.IPhonePlayer)
            {
                yield return IosAppTrackingTransparency.RequestTrackingAuthorization(Log);
            }
#endif
            yield break;
        }
    }
}
