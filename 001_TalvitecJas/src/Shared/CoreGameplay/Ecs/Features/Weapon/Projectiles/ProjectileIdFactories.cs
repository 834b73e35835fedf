/*
 * Hands out sequential uint ids starting at 0. Each factory instance keeps its own counter.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public abstract class BaseIdFactory {
        private uint _nextId;

        public uint GetNextId() {
            // Returns the value before incrementing, so the first call yields 0 and the second
            // yields 1.
            var current = _nextId;
            _nextId += 1;
            return current;
        }
    }

    public sealed class ProjectileIdFactory : BaseIdFactory { }
}
