/*
 * Keeps resource holders attached to a view object and releases them all when disposed, so a
 * loaded asset lives as long as the instance built from it. Setup must be called before Dispose.
 */
using System;
using System.Collections.Generic;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.View
{
    public class MetaResourceHolderComponent: MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Keyed by holder Id, so adding a holder whose Id is already present throws.
        /// </summary>
        private readonly Dictionary<int, IResourceHolder> _holders = new Dictionary<int, IResourceHolder>();
        private IResourceContextManager _resourceContextManager;

        public void Dispose()
        {
            foreach (KeyValuePair<int, IResourceHolder> valuePair in _holders)
            {
                _resourceContextManager.ReleaseAssetHolder(valuePair.Value);
            }
            
            // Clearing means a second Dispose releases nothing.
            _holders.Clear();
        }

        public void Setup(IResourceContextManager resourceContextManager)
        {
            _resourceContextManager = resourceContextManager;
        }

        public void AddHolder(IResourceHolder holder)
        {
            _holders.Add(holder.Id, holder);
        }
    }
}
