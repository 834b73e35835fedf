/*
 * Gives an entity weapon meta definitions: the weapon's blueprint id, an integer damage, and an
 * optional integer for multiple targets wrapped in Maybe.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

public interface IWeaponMetaDefinitionsEntity
{
    WeaponMetaDefinitionsComponent weaponMetaDefinitions { get; }
    bool hasWeaponMetaDefinitions { get; }

    void AddWeaponMetaDefinitions(BlueprintId newWeaponId, int newDamage, Maybe<int> newMultipleTargets);
    void ReplaceWeaponMetaDefinitions(BlueprintId newWeaponId, int newDamage, Maybe<int> newMultipleTargets);
    void RemoveWeaponMetaDefinitions();
}
