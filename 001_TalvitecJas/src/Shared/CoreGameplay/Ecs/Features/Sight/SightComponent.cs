/*
 * Client component holding a sight transform with ai and camera flags, plus an extension that
 * reads an entity's horizontal view angle.
 */
using System.Numerics;
using Entitas;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight
{
	[Client]
	public class SightComponent : IComponent
	{
		public Transform transform;
		public bool ai;
		public bool isCamera;
	}

	public static class SightComponentHelper
	{
		/// <summary>
		/// Prefers the sight transform's yaw in degrees, falls back to the view controller's yaw,
		/// and returns 0 when the entity has neither.
		/// </summary>
		public static float GetViewAngle(this ClientEntity entity)
		{
			if (entity.hasSight)
			{
				return entity.sight.transform.eulerAngles.y;
			}

			if (!entity.hasView)
			{
				return 0f;
			}

			return entity.view.Controller.Transform.eulerAngles.y;
		}
	}
}
