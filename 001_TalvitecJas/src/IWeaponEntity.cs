/*
 * Gives an entity a weapon component: a blueprint id, an optional character blueprint id, a level,
 * and read-only perk levels keyed by integer.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;

public interface IWeaponEntity
{
    WeaponComponent weapon { get; }
    bool hasWeapon { get; }

    void AddWeapon(BlueprintId newId, Maybe<BlueprintId> newCharacterIdOpt, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels);
    void ReplaceWeapon(BlueprintId newId, Maybe<BlueprintId> newCharacterIdOpt, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels);
    void RemoveWeapon();
}
