/*
 * A Unity view part that registers itself as a process handler on a new client entity. Each tick,
 * it turns a gun between ready and reloading rotations according to the server-side weapon
 * ability's cooldown. It fires an animator trigger when the ability goes on cooldown and fades an
 * animator layer in while that animation's timer runs. Setup waits, retrying every tick, until the
 * character's weapon activation ability and its server entity both exist.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using Math = System.Math;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  public class SpitfireAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
    private static readonly Symbol ProcessName = Symbol.ValueOf("Process.SpitfireAnimationControllerPart");
    /// <summary>
    /// Used as degrees per second for the gun rotation, since it scales the maximum step given to
    /// RotateTowards.
    /// </summary>
    public float speed = 2f;
    public float animationTime = 1f;
    public float changeLayerSpeed = 10f;
    public string layerName;
    public string animationParam;
    public Animator animator;
    public Transform gun;
    public Vector3 reloadingAngles;
    public Vector3 readyAngles;
    /// <summary>
    /// Slot passed to GetWeaponActivationAbility to pick which weapon ability drives the gun.
    /// </summary>
    public int weaponAbilitySlot = 1;

    private Contexts _contexts;
    private ClientEntity _clientEntity;
    private ClientEntity _processEntity;
    private int _animationParamId;
    private int _layerIndex;
    private ServerEntity _abilityServerEntity;
    private bool _init;
    private float _currentValue;
    private Quaternion _reloadingRotation;
    private Quaternion _readyRotation;
    private bool _lastAvailableAbility;
    private float _curAnimationTime;
    private float _currentLayerWeight;
    private float _reloadingBorder;

    public void EmbedToEntity(Contexts contexts, ClientEntity entity)
      {
      _contexts = contexts;
      _clientEntity = entity;
      _animationParamId = Animator.StringToHash(animationParam);
      _layerIndex = animator.GetLayerIndex(layerName);
      _processEntity = contexts.client.CreateEntity();
      _processEntity.AddProcess(ProcessName, this);

      _reloadingRotation = Quaternion.Euler(reloadingAngles);
      _readyRotation = Quaternion.Euler(readyAngles);

      var angle = Quaternion.Angle(_readyRotation, _reloadingRotation);
      // Time the gun needs to swing back to ready. For example, 90 degrees apart at speed 2 gives
      // 45, so the swing back starts once the cooldown's currentTime is at most 45.
      _reloadingBorder = angle / speed;
      }

    public void DetachFromEntity(ClientEntity entity)
      {
      _clientEntity = null;
      // Removing the Process component stops Handle from being called; the null check covers
      // detaching before embedding.
      _processEntity?.RemoveProcess();
      }

    private void InitWeaponAbility()
      {
      var weaponActivationAbility = _contexts.client.GetWeaponActivationAbility(_clientEntity.entityIdentity.value, weaponAbilitySlot);
      if (weaponActivationAbility == null)
        {
        return;
        }

      _abilityServerEntity = _contexts.server.GetEntityWithEntityIdentity(weaponActivationAbility.entityIdentity.value);
      if (_abilityServerEntity == null)
        {
        return;
        }

      _init = true;
      }

    /// <summary>
    /// Always returns Continue, so the process lives until DetachFromEntity removes it.
    /// </summary>
    public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
      {
      if (!_init)
        {
        InitWeaponAbility();
        if (!_init)
          {
          return ProcessState.Continue;
          }
        }

      // With no SimpleCooldown the ability counts as available and the gun heads to the ready
      // rotation.
      var available = !_abilityServerEntity.hasSimpleCooldown;
      var destRotation = available || _abilityServerEntity.simpleCooldown.currentTime <= _reloadingBorder
                           ? _readyRotation
                           : _reloadingRotation;
      gun.localRotation = Quaternion.RotateTowards(gun.localRotation, destRotation, deltaTime * speed);

      // The trigger fires only on the change from available to on cooldown. _lastAvailableAbility
      // starts false, so a cooldown already running at the first tick does not fire it.
      if (_lastAvailableAbility && !available)
        {
        animator.SetTrigger(_animationParamId);
        _curAnimationTime = animationTime;
        }

      if (_curAnimationTime > 0)
        {
        _curAnimationTime -= deltaTime;
        }
      // The layer weight targets 1 while the animation timer runs and 0 after; at changeLayerSpeed
      // 10 a full fade takes 0.1 seconds.
      var targetLayerWeight = _curAnimationTime > 0 ? 1.0f : 0.0f;
      _currentLayerWeight = Mathf.MoveTowards(_currentLayerWeight, targetLayerWeight, deltaTime * changeLayerSpeed);
      animator.SetLayerWeight(_layerIndex, _currentLayerWeight);

      _lastAvailableAbility = available;

      return ProcessState.Continue;
      }
    }
  }
