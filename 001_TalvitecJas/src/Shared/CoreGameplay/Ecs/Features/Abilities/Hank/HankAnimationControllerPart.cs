/*
 * Drives a character view's Hank animation, particles and sound from the server ability's active
 * flag. Embedding hashes the animator parameter names and registers this part as the handler of a
 * new process entity, so Handle runs each frame until the part is detached. Handle first finds the
 * server Hank ability parented to the view's entity. From then on it eases the run progress toward
 * the active state every frame. Only when the flag flips does it update the animator bool and
 * trigger, particle emission and the start or finish sound.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class HankAnimationControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler {
		const string RunProgressParam = "RunProgress";
		const string IsAbilityActiveParam = "IsAbilityActive";
		const string AbilityActivatedParam = "AbilityActivated";
		static readonly Symbol ProcessName = Symbol.ValueOf("Process.HankAnimationControllerPart");
		public Animator animator;
		public ParticleSystem[] particleSystems;
		/// <summary>
		/// Run progress change per unit of deltaTime. For example, with speed 1 and deltaTime 0.1,
		/// a full blend from 0 to 1 takes ten frames.
		/// </summary>
		public float speed = 1;
		Contexts _contexts;
		ClientEntity _clientEntity;
		ClientEntity _processEntity;
		int _runProgressParamId;
		int _isAbilityActiveParamId;
		int _abilityActivatedParamId;
		ServerEntity _abilityServerEntity;
		/// <summary>
		/// Set once a server Hank ability is found; until then Handle only retries the lookup.
		/// </summary>
		bool _init;
		float _currentRunValue;
		/// <summary>
		/// Starts false, so the first frame in which the ability is active counts as a change.
		/// </summary>
		bool _isLastActive;

		public void EmbedToEntity(Contexts contexts, ClientEntity entity) {
			_contexts = contexts;
			_clientEntity = entity;
			_runProgressParamId = Animator.StringToHash(RunProgressParam);
			_isAbilityActiveParamId = Animator.StringToHash(IsAbilityActiveParam);
			_abilityActivatedParamId = Animator.StringToHash(AbilityActivatedParam);
			_processEntity = _contexts.client.CreateEntity();
			_processEntity.AddProcess(ProcessName, this);
			// Emission starts off so particles show only once the ability activates.
			UpdateParticleSystemState(false);
		}
		
		public void DetachFromEntity(ClientEntity entity) {
			_clientEntity = null;
			// Removes the process so Handle stops being called. The process entity itself is not
			// destroyed here.
			_processEntity?.RemoveProcess();
		}

		void InitWeaponAbility() {
			// Looks up server entities whose parent is this view's entity identity. The first one
			// with both Ability and Hank components is used, and the rest are ignored.
			var serverAbilities = _contexts.server.GetEntitiesWithParent(_clientEntity.entityIdentity.value);
			if (serverAbilities == null || serverAbilities.Count == 0) {
				return;
			}
			foreach (var ability in serverAbilities) {
				if (!ability.hasAbility || !ability.hasHankAbility) {
					continue;
				}
				_abilityServerEntity = ability;
				_init = true;
				break;
			}
		}

		public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime) {
			if (!_init) {
				InitWeaponAbility();
				if (!_init) {
					return ProcessState.Continue;
				}
			}
			// Read from the server entity every frame, so the view follows the server's active
			// state.
			var isActive = _abilityServerEntity.isActive;
			UpdateAnimator(isActive, deltaTime);
			// Animator state, particles and sound change only on a flip, so the trigger and sounds
			// fire once per activation or finish.
			if (isActive == _isLastActive) {
				return ProcessState.Continue;
			}
			UpdateAnimatorState(isActive);
			UpdateParticleSystemState(isActive);
			UpdateSoundState(isActive);
			_isLastActive = isActive;
			return ProcessState.Continue;
		}

		void UpdateSoundState(bool isActive) {
			SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _clientEntity, isActive ? SoundEvents.StartHankAbility : SoundEvents.FinishHankAbility, null, false);
		}

		void UpdateAnimatorState(bool isActive) {
			animator.SetBool(_isAbilityActiveParamId, isActive);
			if (isActive) {
				animator.SetTrigger(_abilityActivatedParamId);
			}
		}
		
		void UpdateAnimator(bool isActive, float deltaTime) {
			// Already at the target end, so the float is not written again.
			if (isActive && _currentRunValue >= 1f || !isActive && _currentRunValue <= 0f) {
				return;
			}
			var targetValue = isActive ? 1f : 0f;
			// MoveTowards stops at the target; for example, from 0.95 with a step of 0.1 it lands
			// on 1.
			_currentRunValue = Mathf.MoveTowards(_currentRunValue, targetValue, deltaTime * speed);
			animator.SetFloat(_runProgressParamId, _currentRunValue);
		}
		
		void UpdateParticleSystemState(bool isEmission) {
			SetEmissionParticleSystems(isEmission);
			// Turning off only disables emission, so already emitted particles live out their
			// lifetime. Turning on also restarts playback.
			if (!isEmission) {
				return;
			}
			PlayParticleSystems();
		}
		
		void SetEmissionParticleSystems(bool state) {
			foreach (var particleSystem in particleSystems) {
				var emission = particleSystem.emission;
				emission.enabled = state;
			}
		}
		
		void PlayParticleSystems() {
			foreach (var particleSystem in particleSystems) {
				particleSystem.Play();
			}
		}
	}
}
