/*
 * Time source driven by explicit Update calls. Handlers may subscribe and unsubscribe at any time,
 * but those changes are staged in pending sets and applied around each Update, so the live handler
 * dictionary is never changed while it is being enumerated. Each Update passes the given delta to
 * every live handler and routes handler exceptions to ErrorHandler or the Unity log. It then adds
 * the delta to Time.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders
{
	public class TimeProviderManual : ITimeProvider
	{
		public IErrorHandler ErrorHandler { get; set; }
		public float DeltaTime { get; private set; }
		public float Time { get; private set; }

		private readonly Dictionary<int, Action<float>> _handlers = new Dictionary<int, Action<float>>();
		private readonly HashSet<int> _removeHandlers = new HashSet<int>();
		private readonly Dictionary<int, Action<float>> _subscribeHandlers = new Dictionary<int, Action<float>>();
		
		public void Subscribe(Action<float> handler)
		{
			// Handlers are keyed by hash code, so subscribing the same delegate twice keeps a
			// single entry.
			int key = handler.GetHashCode();
			// Subscribing a handler whose removal is still pending cancels that removal instead of
			// adding it again.
			if (_removeHandlers.Contains(key))
			{
				_removeHandlers.Remove(key);
			}
			else
			{
				_subscribeHandlers[key] = handler;
			}
		}

		public void UnSubscribe(Action<float> handler)
		{
			int key = handler.GetHashCode();
			// A live handler is only marked here; it stays in _handlers until the end of the next
			// Update and is skipped there.
			if (_handlers.ContainsKey(key))
			{
				_removeHandlers.Add(key);
			}
			else if (_subscribeHandlers.ContainsKey(key))
			{
				_subscribeHandlers.Remove(key);
			}
		}

		public void Update(float deltaTime)
		{
			DeltaTime = deltaTime;
			
			// Handlers subscribed since the last call become live before this call's invocations,
			// so they receive this delta.
			foreach (KeyValuePair<int, Action<float>> item in _subscribeHandlers)
			{
				_handlers[item.Key] = item.Value;
			}
			_subscribeHandlers.Clear();
			
			foreach (KeyValuePair<int, Action<float>> item in _handlers)
			{
				try
				{
					if (_removeHandlers.Contains(item.Key))
					{
						continue;
					}
					item.Value.Invoke(deltaTime);
				}
				catch (Exception e)
				{
					IErrorHandler errorHandler = ErrorHandler;
					if (errorHandler == null)
					{
						Debug.LogError(e);
						continue;
					}
					errorHandler.Process(e);
				}
			}

			// Removals are applied after the loop; a handler unsubscribed by another handler
			// mid-loop is skipped if it has not been reached yet.
			foreach (int removeItem in _removeHandlers)
			{
				_handlers.Remove(removeItem);
			}
 
			_removeHandlers.Clear();
			
			Time += DeltaTime;
		}
	}
}
