/*
 * Server-side deactivation helpers. RequestInternalDeactivation only queues a request, and
 * Deactivate applies the change at once. Both return false and change nothing if the entity is
 * already inactive. The request helper also refuses when a request is already pending.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
	public static class ActivationUtils
	{
		public static bool RequestInternalDeactivation(this ServerEntity entity, DeactivationReason reason)
		{
			if (!entity.isActive)
			{
				return false;
			}
			
			if (entity.hasDeactivationInternalRequest)
			{
				return false;
			}

			entity.AddDeactivationInternalRequest(reason);
			return true;
		}

		public static bool Deactivate(this ServerEntity entity, DeactivationReason reason)
		{
			if (!entity.isActive)
			{
				return false;
			}
			
			// Besides clearing the flag, this records the reason twice: as a marker for this frame
			// and as the lasting last reason. It then drops any pending timer and request, so
			// neither can trigger a second deactivation.
			entity.isActive = false;
			entity.AddDeactivatedInThisFrame(reason);
			entity.ReplaceLastDeactivationReason(reason);

			if (entity.hasAutoDeactivate)
			{
				entity.RemoveAutoDeactivate();
			}
			
			if (entity.hasDeactivationInternalRequest)
			{
				entity.RemoveDeactivationInternalRequest();
			}

			return true;
		}
	}
}
