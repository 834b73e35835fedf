/*
 * Base for character initialisation parts that create abilities. For each blueprint chosen by the
 * base class's predicate, a new server entity with a fresh identity is created under the
 * character. The blueprint's essential ability data is copied onto it, and then the subclass's
 * InitAbility runs. Because of this order, subclasses see the copied essentials.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  public abstract class InitCharacterAbilityBase : InitPartOfCharacterBase
    {
    private readonly IEntityIdentityFactory _idFactory;

    protected InitCharacterAbilityBase(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory, Func<ClientEntity, bool> partPredicate) :
      base(contexts, gameConfig, partPredicate)
      {
      _idFactory = idFactory;
      }

    protected override void CreatePart(Contexts contexts, ServerEntity character, ClientEntity blueprint)
      {
      var ability = contexts.server.CreateWithParent(_idFactory, character);
      blueprint.CopyAbilityEssentialsTo(ability);
      InitAbility(contexts, character, ability, blueprint);
      }

    /// <summary>
    /// Called after the ability entity exists, has its parent set and holds the blueprint
    /// essentials; subclasses add their ability-specific components here.
    /// </summary>
    protected abstract void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint);
    }
  }
