/*
 * Loads the meta-tutorial behaviour-tree prefab, instantiates it and gives the tree access to the
 * services. CreateBehaviourProcess is a coroutine. It releases any tree left from an earlier run,
 * then requests the prefab asynchronously in the "lobbyResourcesContext" context and waits. After
 * that it instantiates the prefab, enables its BehaviorTree, sets the "serviceLocator" variable
 * and raises OnBehaviourCreated. Dispose and re-creation both go through CleanUpResources.
 */
using System;
using System.Collections;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Client.BehaviourTreeUtils;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public sealed class MetaTutorialBehaviourFactory : IDisposable
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILog Log = LogManager.CreateLog<MetaTutorialBehaviourFactory>();

        private const string BTreePath = "MetaTutorial/MetaTutorialBehaviourTree";

        private readonly IResourceContextManager _resourceManager;
        private readonly MetaTutorialActionsServiceLocator _serviceLocator;
        private IAsyncResourceRequestHandle<GameObject> _btHolder;
        private BehaviorTree _behaviourTree;

        /// <summary>
        /// Raised only after the tree is enabled and the service locator variable is set, so
        /// handlers can call CreateVariable safely.
        /// </summary>
        public event Action OnBehaviourCreated;

        public MetaTutorialBehaviourFactory(IResourceContextManager resourceManager, MetaTutorialActionsServiceLocator serviceLocator)
        {
            _resourceManager = resourceManager;
            _serviceLocator = serviceLocator;
        }

        public IEnumerator CreateBehaviourProcess()
        {
            // A repeated run first destroys the previous instance and releases its handle so they
            // are not leaked.
            if (_btHolder != null || _behaviourTree != null)
            {
                CleanUpResources();
            }

            _btHolder = _resourceManager.LoadAsset<GameObject>(BTreePath, "lobbyResourcesContext");
            yield return _btHolder.Wait();

            if (_btHolder.Status == LoadingStatus.Failed)
            {
                Log.Error("Can't load behaviour tree object. Loading operation failed.");
                // On a failed load the event is not raised, and the handle stays held until the
                // next cleanup.
                yield break;
            }

            var go = UnityEngine.Object.Instantiate(_btHolder.Value);
            _behaviourTree = go.GetComponent<BehaviorTree>();
            if (_behaviourTree == null)
            {
                Log.Error("Behaviour tree not found in prefab `MetaTutorial/MetaTutorialBehaviourTree`");
                yield break;
            }
            _behaviourTree.EnableBehavior();
            CreateVariable("serviceLocator", _serviceLocator);
            OnBehaviourCreated?.Invoke();
        }

        public void CreateVariable(string name, object value)
        {
            // Wraps any object in SharedSysObject. The tree must already exist here, so callers
            // should wait for OnBehaviourCreated.
            _behaviourTree.SetVariable(name, new SharedSysObject(value));
        }

        public void Dispose()
        {
            CleanUpResources();
        }

        /// <summary>
        /// Destroys the instantiated tree's GameObject and returns the prefab handle to the
        /// resource manager that issued it.
        /// </summary>
        private void CleanUpResources()
        {
            if (_behaviourTree != null)
                UnityEngine.Object.Destroy(_behaviourTree.gameObject);
            if (_btHolder != null)
                _resourceManager.ReleaseAssetHolder(_btHolder);
        }
    }
}
