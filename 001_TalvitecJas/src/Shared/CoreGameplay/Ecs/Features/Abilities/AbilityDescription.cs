/*
 * Describes an ability: its id, behaviour, optional asset factory, settings, HUD icon, UI
 * description and whether it is mountable. EnrichMetaData adds metadata to a ClientEntity and
 * returns a Maybe<Type>, so it can yield no type. IAbilityPassive declares only that method.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityDescription
    {
        AbilityId AbilityId { get; }
        
        IAbilityBehaviour Behaviour { get; }
        Maybe<IAbilityAssetFactory> AssetFactory { get; }
        IAbilitySettings AbilitySettings { get; }
        
        Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder);

        Sprite BattleHutIcon { get; }
        IAbilityUIDescription UIDescription { get; }
        bool IsMountable { get; }
    }

    
    public interface IAbilityPassive
    {
        Maybe<Type> EnrichMetaData(ClientEntity metaDataHolder);
    }
}
