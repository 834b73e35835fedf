/*
 * Single-use loading operation that starts in Loading and allows exactly one move, to Success or
 * Failed; a second completion throws. The status is set before OnStatusChanged fires, so listeners
 * see the new value. Progress is a notifier property that reports only value changes.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Shared.ResourceSystem;
using System;

namespace Services.ResourcesStorageService {
    public class LoadingOperation : ILoadingOperation {
        public LoadingStatus Status { get; private set; }

        public event Action<LoadingStatus> OnStatusChanged;

        public NotifierProperty<float> Progress { get; } = new NotifierProperty<float>(TypeDispatchEventMode.ValueChange);

        public LoadingOperation() {
            Status = LoadingStatus.Loading;
        }

        public void CompleteSuccess() {
            if (Status != LoadingStatus.Loading) {
                throw new Exception($"You can change operation only {LoadingStatus.Loading} -> {LoadingStatus.Success} or {LoadingStatus.Loading} -> {LoadingStatus.Failed}");
            }
            Status = LoadingStatus.Success;
            OnStatusChanged?.Invoke(Status);
        }

        public void CompleteFail() {
            if (Status != LoadingStatus.Loading) {
                throw new Exception($"You can change operation only {LoadingStatus.Loading} -> {LoadingStatus.Success} or {LoadingStatus.Loading} -> {LoadingStatus.Failed}");
            }
            Status = LoadingStatus.Failed;
            OnStatusChanged?.Invoke(Status);

        }
    }
}
