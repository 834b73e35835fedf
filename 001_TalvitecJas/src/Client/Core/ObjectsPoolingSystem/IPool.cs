/*
 * Object pool contract: Init with PoolSettings, report free and total created item counts and
 * whether none are in use, then Uninit.
 */
namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem
{
    public interface IPool
    {
        int FreeItemsCount { get; }

        int TotalCreatedItemsCount { get; }

        bool NoneAreUsed { get; }

        PoolSettings Settings { get; }

        void Init(PoolSettings settings);

        void Uninit();
    }
}
