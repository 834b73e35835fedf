/*
 * While mounted, and also in edit mode, turns the transform about its local forward axis in
 * quarter turns whenever its up vector is at least 45 degrees away from world up.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.Weapons
{
	[ExecuteInEditMode]
	public class GroupOrientationCompensation : SubViewBehaviour, ISubViewOnMount
	{
		private void CompensateRotation()
		{
			var trans = transform;
			var angle = Vector3.SignedAngle(trans.up, Vector3.up, trans.forward);
			var sign = Mathf.Sign(angle);
			angle = Mathf.Abs(angle);

			if (angle < 45)
			{
				return;
			}

			// Integer division rounds the angle to the nearest quarter turn. For example, 100°
			// gives 145/90 = 1 turn and 170° gives 215/90 = 2 turns.
			var rotation = Mathf.RoundToInt(angle + 45) / 90;
			trans.Rotate(0, 0, sign * rotation * 90);
		}

		public void OnMount(Contexts contexts, IHierarchyNode node)
		{
			CompensateRotation();
		}
	}
}
