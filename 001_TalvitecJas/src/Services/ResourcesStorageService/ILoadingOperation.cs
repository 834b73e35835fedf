using System;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService
{
    /// <summary>
    /// OnStatusChanged fires once, when the operation leaves Loading.
    /// </summary>
    public interface ILoadingOperation
    {
        LoadingStatus Status { get; }
        NotifierProperty<float> Progress { get; }
        event Action<LoadingStatus> OnStatusChanged;
    }
}
