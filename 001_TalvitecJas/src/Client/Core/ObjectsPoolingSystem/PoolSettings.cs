/*
 * Serializable pool options that default to no preloading and pooling on; when Pooling is false,
 * UnityObjectsPool destroys disposed items.
 */
namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem
{
    [global::System.Serializable]
    public class PoolSettings
    {
        public int PreloadCount;
        public bool Pooling;


        public PoolSettings()
        {
            PreloadCount = 0;
            Pooling = true;
        }
    }
}
