/*
 * Client cleanup that clears the activated and deactivated flags at the end of each frame, so a
 * flag raised by confirmation or a state switch lasts a single frame. Each pass first copies its
 * group into the shared temporary list, because removing the component takes the entity out of the
 * group being iterated. The list is cleared after each pass so the second pass can reuse it.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using System.Collections.Generic;
    using Entitas;

    public class ClientCleanupJustActivatedFlagSystem : ICleanupSystem
	{
		private readonly IGroup<ClientEntity> _justActivatedEntities;
		private readonly IGroup<ClientEntity> _justDeactivatedEntities;
		private readonly List<ClientEntity>   _temp = new List<ClientEntity>();

        public ClientCleanupJustActivatedFlagSystem(Contexts contexts)
		{
			_justActivatedEntities = contexts.client.GetGroup(ClientMatcher.ActivatedInThisFrame);
			_justDeactivatedEntities = contexts.client.GetGroup(ClientMatcher.DeactivatedInThisFrame);
		}

		public void Cleanup()
		{
			CleanUpActivated();
			CleanUpDeactivated();
		}

        private void CleanUpActivated()
        {
            foreach (var entity in _justActivatedEntities)
            {
                _temp.Add(entity);
            }

            foreach (var entity in _temp)
            {
                if (entity.hasActivatedInThisFrame)
                {
                    entity.RemoveActivatedInThisFrame();
                }
            }

            _temp.Clear();
        }

        private void CleanUpDeactivated()
        {
            foreach (var entity in _justDeactivatedEntities)
            {
                _temp.Add(entity);
            }

            foreach (var entity in _temp)
            {
                entity.RemoveDeactivatedInThisFrame();
            }

            _temp.Clear();
        }
    }
}
