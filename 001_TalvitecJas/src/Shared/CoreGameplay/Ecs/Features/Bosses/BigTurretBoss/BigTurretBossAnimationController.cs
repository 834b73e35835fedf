/*
 * Plays the big turret boss's death and agro animations on a Unity Animator. Embedding caches the
 * client entity and its server counterpart, then creates a separate client entity that carries
 * this object as a process, so Handle is called until it returns Terminate. Detaching removes and
 * destroys that process entity. Each Handle call first checks server health for zero, in which
 * case it sets Dead and terminates. Otherwise it pushes the client-side boss state into the Agro
 * bool, but only when that state has changed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossAnimationController : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.BigTurretBossAnimationController");

        [SerializeField]
        private Animator animator;

        private static readonly int AgroIndex = Animator.StringToHash("Agro");
        private static readonly int DeadIndex = Animator.StringToHash("Dead");

        private ClientEntity _executeEntity;
        private ServerEntity _serverEntity;
        /// <summary>
        /// Starts at the enum's default value, so Agro is first written only when the current state
        /// differs from that default.
        /// </summary>
        private BigTurretBossState _lastAgroState;
        private ClientEntity _clientEntity;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _clientEntity = entity;
            _serverEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            // A dedicated entity hosts the process, so it can be removed and destroyed without
            // touching the boss's own client entity.
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            Reset();
        }

        private void Reset()
        {
            // Makes a detach before embedding, or a second detach, a no-op.
            if (_executeEntity == null)
            {
                return;
            }

            _executeEntity.RemoveProcess();
            _executeEntity.Destroy();
            _executeEntity = null;
        }


        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (CheckDeath())
            {
                animator.SetBool(DeadIndex, true);
                // Terminating after setting Dead means later health changes no longer reach the
                // animator.
                return ProcessState.Terminate;
            }

            CheckAgroState();
            return ProcessState.Continue;
        }

        private void CheckAgroState()
        {
            // A missing state component counts as Sleep.
            var currentAgroState = _clientEntity.hasBigTurretBossState
                ? _clientEntity.bigTurretBossState.value
                : BigTurretBossState.Sleep;

            if (currentAgroState == _lastAgroState)
            {
                return;
            }
            
            animator.SetBool(AgroIndex, currentAgroState == BigTurretBossState.Active);
            _lastAgroState = currentAgroState;
        }

        private bool CheckDeath()
        {
            // Death is read from server health reaching zero, not from a dead flag; with no health
            // component the boss is never treated as dead here.
            return _serverEntity.hasHealth && _serverEntity.health.value == 0;
        }
    }
}
