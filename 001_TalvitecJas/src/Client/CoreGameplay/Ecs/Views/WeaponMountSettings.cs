/*
 * Positions a weapon model under its mount when it is mounted in the hierarchy. The first entry
 * matching the parent mount device's direction sets the model's scale and rotation and shifts it
 * so that the entry's mount point lands on the mount.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
	public class WeaponMountSettings : MonoBehaviour, IHierarchyMountCallback
	{
		public WeaponMountInfo[] weaponMountInfos;

		public void ApplySettings()
		{
			var mountDevice = GetComponentInParent<WeaponMountDevice>();
			// Without a mount device among the parents, the model is left as it is.
			if (mountDevice == null)
			{
				return;
			}

			var direction = mountDevice.weaponMountPointDirection;
			foreach (var info in weaponMountInfos)
			{
				if (info.weaponMountPointDirection == direction)
				{
					var modelTransform = transform;
					var offset = info.mountPoint.localPosition;
					var scale = info.scale;
					// A zero scale, the default for an unset Vector3 field, is treated as one.
					if (scale == Vector3.zero) scale = Vector3.one;
					offset = Vector3.Scale(offset, scale);
					modelTransform.localScale = scale;
					// Example: a mount point at (0, 0.2, 0) with scale 2 gives an offset of (0,
					// 0.4, 0), which is subtracted from the current local position.
					modelTransform.localPosition -= offset;
					modelTransform.localEulerAngles = info.localEulerRotation;
					return;
				}
			}
		}

		public void OnMounted(IHierarchyNode mountNode)
		{
			ApplySettings();
		}
	}

	[Serializable]
	public class WeaponMountInfo
	{
		public WeaponMountPointDirections weaponMountPointDirection;
		public Transform mountPoint;
		public Vector3 scale;
		public Vector3 localEulerRotation;
	}
}
