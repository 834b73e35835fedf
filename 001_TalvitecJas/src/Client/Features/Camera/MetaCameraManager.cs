/*
 * Loads the camera prefab from Resources, then instantiates and initialises it in the constructor,
 * so the camera exists once the manager is built. Dispose destroys it and drops the reference.
 */
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class MetaCameraManager : IMetaCameraManager
    {
        private MetaCamera _camera;
        
        public MetaCameraManager(IProcessAggregatorsFactory processAggregatorFactory)
        {
            var camera= Resources.Load<MetaCamera>("Camera/MetaCamera");
            _camera = Object.Instantiate(camera);
            _camera.Init(processAggregatorFactory);
        }
        

        public IMetaCamera Camera => _camera;
        
        public void Dispose()
        {
            _camera.Dispose();
            _camera = null;
        }
    }
}
