/*
 * Answers Unity's late-bound sprite atlas requests from resource contexts. The embedded atlas
 * comes from "embeddedUiResourceContext" and all others from "commonUiResourceContext". If the
 * context is already downloaded, the atlas is loaded and handed back at once. Otherwise a
 * coroutine registered on a process aggregator polls each frame until the context is ready, then
 * loads it. Dispose unsubscribes from SpriteAtlasManager, uninitialises the aggregator and clears
 * pending names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Utils;
using UnityEngine;
using UnityEngine.U2D;

namespace Talvitec.Jas.Client.Core.GUI
{
    public class GuiAtlasLoader : IDisposable
    {
        private const string EmbeddedSpriteAtlas = "EmbeddedSpriteAtlas";
        
        private readonly IProcessAggregator _processAggregator;
        private readonly IResourceContextManager _resourceContextManager;
        /// <summary>
        /// Atlas names with a pending wait. A name is added before its coroutine is registered and
        /// removed after its callback runs.
        /// </summary>
        private readonly HashSet<string> _requestedAtlases = new HashSet<string>();

        public GuiAtlasLoader(IResourceContextManager resourceContextManager,
            IProcessAggregatorsFactory processAggregatorsFactory)
        {
            _processAggregator = processAggregatorsFactory.Create();
            _resourceContextManager = resourceContextManager;
            SpriteAtlasManager.atlasRequested += HandleAtlasRequested;
        }

        public void Dispose()
        {
            SpriteAtlasManager.atlasRequested -= HandleAtlasRequested;
            _processAggregator.UnInit();
            _requestedAtlases.Clear();
        }

        private IEnumerator LoadAtlasAfterContextReady(string atlasName, string resourcesContext,
            Action<SpriteAtlas> callback)
        {
            while (!_resourceContextManager.ContextIsDownload(resourcesContext))
            {
                yield return null;
            }

            var asset = _resourceContextManager.GetAsset<SpriteAtlas>(MakeSpriteAtlasPath(atlasName), resourcesContext);
            callback(asset.Value);
            _requestedAtlases.Remove(atlasName);
        }

        private void HandleAtlasRequested(string atlasName, Action<SpriteAtlas> callback)
        {
            var context = atlasName == EmbeddedSpriteAtlas ? "embeddedUiResourceContext" : "commonUiResourceContext";
            if (_resourceContextManager.ContextIsDownload(context))
            {
                var asset = _resourceContextManager.GetAsset<SpriteAtlas>(MakeSpriteAtlasPath(atlasName), context);
                callback(asset.Value);
                return;
            }

            // A repeat request for a pending atlas is dropped, so only the first caller's callback
            // receives it once loaded.
            if (_requestedAtlases.Contains(atlasName))
                return;

            _requestedAtlases.Add(atlasName);
            _processAggregator.RegisterIEnumerateProcessor(LoadAtlasAfterContextReady(atlasName, context, callback));
        }

        private string MakeSpriteAtlasPath(string atlasName)
        {
            return $"SpriteAtlases/{atlasName}";
        }
    }
}
