/*
 * Base for Unity components that act as time providers. A derived class calls TickUpdate from one
 * of Unity's per-frame callbacks. That pushes its DeltaTime to subscribers through an inner
 * TimeProviderManual and adds it to Time.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders
{
    public abstract class BaseMonoBehaviourTimeProvider : MonoBehaviour, Shared.Interfaces.ITimeProvider
    {
        private readonly TimeProviderManual _manualTimeProvider = new TimeProviderManual();

        protected abstract string Name { get; }

        public abstract float DeltaTime { get; }
        public float Time { get; private set; }

        public void Subscribe(Action<float> handler)
        {
            _manualTimeProvider.Subscribe(handler);
        }

        public void UnSubscribe(Action<float> handler)
        {
            _manualTimeProvider.UnSubscribe(handler);
        }

        protected virtual void Start()
        {
            name = Name;
        }

        protected void TickUpdate()
        {
            // Read once, so subscribers and the accumulated Time see the same value within one
            // tick.
            float deltaTime = DeltaTime;
            _manualTimeProvider.Update(deltaTime);
            
            Time += deltaTime;
        }
    }
}
