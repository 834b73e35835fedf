/*
 * Highlights the local character's aim target by moving the target's renderers to a dedicated
 * layer. It also tells the selector settings whether that target is within weapon range. The
 * constructor loads TargetSelectorSettings through the resource context manager and holds the
 * asset until TearDown releases it. Each Execute waits until the server game reports both metadata
 * and initial data. It then follows local player, spawned character and aim target, and removes
 * the outline when any link is missing. Changing target restores the previous renderers' saved
 * layers and occlusion flags before changing the new ones. _savedLayers stays index-aligned with
 * _renderers.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Interfaces;
using Services.ResourcesStorageService;
using UnityEngine;
using Entity = Entitas.Entity;
#nullable enable

namespace Talvitec.Jas.Client.Features.Hud
{
  public class OutlineTargetSystem : IExecuteSystem, IMatchCompleteSystem, ITearDownSystem
  {
    /// <summary>
    /// Layer given to the target's renderers while it is outlined.
    /// </summary>
    private const int TargetLayer = 24;

    private readonly Contexts _contexts;
    private ClientEntity? _lastTarget;
    private Renderer[] _renderers = null!;
    private readonly List<int> _savedLayers = new();
    private ClientEntity _myCharacter = null!;
    private TargetSelectorSettings _targetSelectorSettings;
    private readonly IResourceContextManager _resourceContextManager;
    private readonly IResourceHolder _resourceHolder;
    /// <summary>
    /// Cached once true and never checked again.
    /// </summary>
    private bool _isGameInitialized;

    public OutlineTargetSystem(Contexts contexts, IResourceContextManager resourceContextManager)
    {
      _contexts = contexts;
      _resourceContextManager = resourceContextManager;
      var resourceHolder =
        _resourceContextManager.GetAsset<TargetSelectorSettings>("UI/Battle/Hud/TargetSelectorSettings",
          "commonUiResourceContext");
      _resourceHolder = resourceHolder;
      var selectorSettings = resourceHolder.Value;
      selectorSettings.SetHangarSelectedWeaponColor();
      _targetSelectorSettings = selectorSettings;
    }

    public void Execute()
    {
      if (!IsGameInitialized())
        return;

      UpdateActivation();

      // Range colouring is updated only while a target is outlined.
      if (_lastTarget is not null)
        UpdateColorByRange();
    }

    private bool IsGameInitialized()
    {
      if (_isGameInitialized)
        return true;

      if (!_contexts.server.hasGame)
        return false;

      var game = _contexts.server.game;
      _isGameInitialized = game.metaDataReceived && game.initialDataReceived;
      return _isGameInitialized;
    }

    private void UpdateColorByRange()
    {
      var distance = GetDistanceToTarget(_myCharacter, _lastTarget!);
      var weaponRange = _contexts.client.GetMaxWeaponRange(_myCharacter.entityIdentity.value);
      // The range check is inclusive: a distance equal to the weapon range counts as in range.
      var inRange = distance <= weaponRange;
      _targetSelectorSettings.SetInRangeState(inRange);
    }

    private static float GetDistanceToTarget(ClientEntity myCharacter, ClientEntity entity)
    {
      return Vector3.Distance(myCharacter.position.value, entity.position.value);
    }

    private void UpdateActivation()
    {
      if (!_contexts.client.hasLocalPlayer)
      {
        DeactivateOutline();
        return;
      }

      var playerActorId = _contexts.client.localPlayer.Id;
      var player = _contexts.server.GetEntityWithActor(playerActorId);
      if (!player.hasSpawnedCharacter)
      {
        DeactivateOutline();
        return;
      }

      var myCharacterId = player.spawnedCharacter.CharacterId;
      // Stored in a field because UpdateColorByRange reads it later in the same Execute.
      _myCharacter = _contexts.client.GetEntityWithEntityIdentity(myCharacterId);
      if (_myCharacter is null)
      {
        DeactivateOutline();
        return;
      }

      if (!_myCharacter.hasAimTarget)
      {
        DeactivateOutline();
        return;
      }

      var targetId = _myCharacter.aimTarget.id;
      var target = _contexts.client.GetEntityWithEntityIdentity(targetId);
      if (target is null)
      {
        DeactivateOutline();
        return;
      }

      ActivateOutline(target);
    }

    public void MatchComplete(EndGameResult result)
    {
      DeactivateOutline();
    }

    private void ActivateOutline([NotNull] ClientEntity target)
    {
      // Re-running for the same target would save layers already set to TargetLayer and lose the
      // originals.
      if (target == _lastTarget)
        return;

      DeactivateOutline();

      // Without a view nothing is outlined and _lastTarget stays null, so the next frame tries
      // again.
      if (!target.hasView)
        return;

      var entGameObject = target.view.Controller.gameObject;
      _renderers = entGameObject.GetComponentsInChildren<Renderer>();
      _savedLayers.Clear();
      // Each renderer's original layer is saved at the same index before it is changed, for
      // DeactivateOutline to restore.
      for (var i = 0; i < _renderers.Length; i++)
      {
        _savedLayers.Add(_renderers[i].gameObject.layer);
        _renderers[i].gameObject.layer = TargetLayer;
        // Keeps the outlined renderers from being occlusion-culled while targeted.
        _renderers[i].allowOcclusionWhenDynamic = false;
      }

      _lastTarget = target;
    }

    private void DeactivateOutline()
    {
      if (_lastTarget is null)
        return;

      for (var i = 0; i < _renderers.Length; i++)
      {
        // Unity's null check skips renderers destroyed since they were outlined.
        if (_renderers[i] == null)
          continue;

        _renderers[i].gameObject.layer = _savedLayers[i];
        _renderers[i].allowOcclusionWhenDynamic = true;
      }

      _lastTarget = null;
    }

    public void TearDown()
    {
      // Releases only the settings asset; any outline still applied is left as is.
      _resourceContextManager.ReleaseAssetHolder(_resourceHolder);
    }
  }
}
