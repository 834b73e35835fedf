/*
 * Scene sub-view that, on embed, creates a client entity carrying itself as a boss-death clean-up
 * handler, and destroys that entity on detach. When the client death system runs clean-up, the
 * handler fires the configured animator trigger. Awake caches the Animator that RequireComponent
 * guarantees.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone
{
    [RequireComponent(typeof(Animator))]
    public class AutoHideOnBossDeath : MonoBehaviour, ISceneSubView, IBossDeathCleanUp
    {
        [SerializeField]
        private string hideEventName;
        
        private Contexts _contexts;
        private ClientEntity _entity;
        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public void Embed(Contexts context)
        {
            _contexts = context;
            _entity = _contexts.client.CreateEntity();
            _entity.AddBossDeathCleanUp(this);
        }

        public void Detach()
        {
            _entity.Destroy();
            _entity = null;
            _contexts = null;
        }

        public void CleanUp()
        {
            _animator.SetTrigger(hideEventName);
        }
    }
}
