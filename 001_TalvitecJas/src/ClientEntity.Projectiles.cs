/// <summary>
/// The client's projectile components: identity and owner (indexed by id), the lifecycle and the
/// dynamic speed a projectile flies with, its next scheduled position and the spin of its view.
/// </summary>
public sealed partial class ClientEntity {

    /// <summary>
    /// Returns the projectile's scheduled next position, cast from the ProjectileNextPosition slot.
    /// It holds a Vector3 and an orientationChanged flag, which ReplaceProjectileNextPosition
    /// always sets together.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileNextPositionComponent projectileNextPosition { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileNextPositionComponent)GetComponent(ClientComponentsLookup.ProjectileNextPosition); } }

    /// <summary>
    /// Writes position and orientationChanged into one new component and replaces the old component
    /// whole, so the two values always arrive together. Vector3 is a struct and is copied into the
    /// field, so later changes to the caller's variable do not reach the component.
    /// </summary>
    public void ReplaceProjectileNextPosition(UnityEngine.Vector3 newPosition, bool newOrientationChanged) {
        var index = ClientComponentsLookup.ProjectileNextPosition;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileNextPositionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileNextPositionComponent));
        component.position = newPosition;
        component.orientationChanged = newOrientationChanged;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Returns the spin settings of the projectile's view, which are a Transform reference and a
    /// speed.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileRotationComponent projectileRotation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileRotationComponent)GetComponent(ClientComponentsLookup.ProjectileRotation); } }
    public bool hasProjectileRotation { get { return HasComponent(ClientComponentsLookup.ProjectileRotation); } }

    /// <summary>
    /// Keeps a reference to the caller's Transform, not a copy, so the component and the caller
    /// point at the same scene object. The speed is stored as given, with no range check.
    /// </summary>
    public void ReplaceProjectileRotation(UnityEngine.Transform newTransform, float newSpeed) {
        var index = ClientComponentsLookup.ProjectileRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileRotationComponent));
        component.transform = newTransform;
        component.speed = newSpeed;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the spin component; this call does not touch the Transform it pointed at.
    /// </summary>
    public void RemoveProjectileRotation() {
        RemoveComponent(ClientComponentsLookup.ProjectileRotation);
    }

    /// <summary>
    /// Gets the identity data: id, number, owner actor id and character entity id.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent projectile { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent)GetComponent(ClientComponentsLookup.Projectile); } }
    public bool hasProjectile { get { return HasComponent(ClientComponentsLookup.Projectile); } }

    /// <summary>
    /// Sets all four identity fields before AddComponent sees the component. Id and number are
    /// uint, so neither can hold a negative value.
    /// </summary>
    public void AddProjectile(uint newId, uint newNumber, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterId) {
        var index = ClientComponentsLookup.Projectile;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent));
        component.id = newId;
        component.number = newNumber;
        component.ownerId = newOwnerId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileDynamicSpeedComponent projectileDynamicSpeed { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileDynamicSpeedComponent)GetComponent(ClientComponentsLookup.ProjectileDynamicSpeed); } }
    public bool hasProjectileDynamicSpeed { get { return HasComponent(ClientComponentsLookup.ProjectileDynamicSpeed); } }

    /// <summary>
    /// Stores the speed delegate together with the start speed, end speed and change time. The
    /// delegate is never invoked here, so a null newSpeedFunc is accepted, and anything the
    /// delegate captures stays reachable through the component.
    /// </summary>
    public void AddProjectileDynamicSpeed(System.Func<float, float> newSpeedFunc, float newStartSpeed, float newEndSpeed, float newSpeedChangeTime) {
        var index = ClientComponentsLookup.ProjectileDynamicSpeed;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileDynamicSpeedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileDynamicSpeedComponent));
        component.speedFunc = newSpeedFunc;
        component.startSpeed = newStartSpeed;
        component.endSpeed = newEndSpeed;
        component.speedChangeTime = newSpeedChangeTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Removes only the dynamic-speed component; the other projectile components stay on the
    /// entity.
    /// </summary>
    public void RemoveProjectileDynamicSpeed() {
        RemoveComponent(ClientComponentsLookup.ProjectileDynamicSpeed);
    }

    /// <summary>
    /// Returns the lifecycle object the projectile was given when AddProjectileLifecycle was
    /// called.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileLifecycleComponent projectileLifecycle { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileLifecycleComponent)GetComponent(ClientComponentsLookup.ProjectileLifecycle); } }

    /// <summary>
    /// Stores the IProjectileLifeCycle reference itself, so the component and the caller share one
    /// object and any state it keeps.
    /// </summary>
    public void AddProjectileLifecycle(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileLifeCycle newLifeCycle) {
        var index = ClientComponentsLookup.ProjectileLifecycle;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileLifecycleComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileLifecycleComponent));
        component.lifeCycle = newLifeCycle;
        AddComponent(index, component);
    }

    /// <summary>
    /// Reads the ProjectileShooting slot; hasProjectileShooting checks the same index and should be
    /// tested first wherever the slot may be empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent projectileShooting { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent)GetComponent(ClientComponentsLookup.ProjectileShooting); } }
    public bool hasProjectileShooting { get { return HasComponent(ClientComponentsLookup.ProjectileShooting); } }
}
