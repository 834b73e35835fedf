/*
 * Registers this part as the entity's visibility tracker view and exposes the serialized pivot
 * that the tracker is read from.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
	public class VisibilityTrackerViewControllerPart : MonoBehaviour, IVisibilityTrackerView, IViewControllerPart
	{
		[SerializeField] private Transform trackPivot;

		public void EmbedToEntity(Contexts contexts, ClientEntity entity)
		{
			entity.AddVisibilityTrackerView(this);
		}

		public void DetachFromEntity(ClientEntity entity)
		{
			entity.RemoveVisibilityTrackerView();
		}

		public Transform Pivot => trackPivot;
	}
}
